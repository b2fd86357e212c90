/*
 * Saves and restores a level as XML. Pressing R writes every SaveableObject registered in objects
 * as an instance element with its position, along with the life count and the active scene name,
 * to testsave.xml in the persistent data path. Pressing L loads scene Kra, keeps this object alive
 * through the load, then calls load. load reads the file, destroys the registered objects and
 * instantiates a Resources prefab for each saved instance at its saved position. Data holds the
 * life count that Character, UIlife and this class share.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using System.Xml.Linq;
using UnityEngine.SceneManagement;
internal static class Data
{
    /// <summary>
    /// Being static, the count survives scene loads, though Character.Awake resets it to 5.
    /// </summary>
    public static int live = 5;
}
[Serializable]
public class Game : MonoBehaviour
{
    /// <summary>
    /// SaveableObject instances add themselves in Start and remove themselves in OnDestroy.
    /// </summary>
    public List<SaveableObject> objects = new List<SaveableObject>();
    public bool swi;
    /// <summary>
    /// Save builds its own local root, so this field holds only what load last parsed.
    /// </summary>
    public XElement root;
    private string path;
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.R))
            Save();
        if (Input.GetKeyDown(KeyCode.L))
        {
            // Keeps this object alive across the scene load; load runs 0.1 s after the scene is
            // loaded and this object is destroyed at 0.11 s.
            DontDestroyOnLoad(gameObject);
            StartCoroutine(loadAfter(SceneManager.LoadSceneAsync("Kra")));
        }
    }

    IEnumerator loadAfter(AsyncOperation async)
    {
        // Yielding the operation resumes the coroutine only after the scene has finished loading.
        yield return async;
        // Invoke finds the method by its string name, so renaming load breaks this call without a
        // compile error.
        Invoke("load", 0.1f);
        // 0.11 s is later than the 0.1 s delay, so load runs before this object is destroyed.
        Destroy(gameObject, 0.11f);
    }

    

    private void Awake()
    {
        // Save and load both rely on this path, which is set here in Awake.
        path = Application.persistentDataPath + "/testsave.xml";
    }
    public void Save()
    {
        XElement root = new XElement("root");

        foreach (var o in objects)
        {
            root.Add(o.GetElement());
        }
        root.Add(new XAttribute("Life", Data.live));
        root.Add(new XAttribute("Level", SceneManager.GetActiveScene().name));
        XDocument doc = new XDocument(root);
        // Each save replaces the whole file.
        File.WriteAllText(path, doc.ToString());
    }
    public void load()
    {
        if (File.Exists(path))
        {
            root = XDocument.Parse(File.ReadAllText(path)).Element("root");
        }
        else {
            if (File.Exists(Application.persistentDataPath + "/testsave.xml"))
                root = XDocument.Parse(File.ReadAllText(Application.persistentDataPath + "/testsave.xml")).Element("root");
        }
        if (root == null) { Debug.Log("level load failed"); return; }

        GenerateScene(root);
    }

    void GenerateScene(XElement root)
    {
        foreach (var o in objects)
        {
            // Destroy takes effect at the end of the frame, so the OnDestroy removals from objects
            // do not change the list during this loop.
            o.DestroySelf();
        }

        // If the Life attribute is missing, Attribute returns null and this line throws.
        Data.live = int.Parse(root.Attribute("Life").Value);
        foreach (var instance in root.Elements("instance"))
        {
            Vector2 position = Vector2.zero;
            // XAttribute writes floats in XML's culture-independent form, so parsing with
            // InvariantCulture reads them back on any system locale.
            position.x = float.Parse(instance.Attribute("x").Value, CultureInfo.InvariantCulture);
            position.y = float.Parse(instance.Attribute("y").Value, CultureInfo.InvariantCulture);

            // The element's text is the saved objectName, used as a Resources path; names with no
            // matching prefab are skipped.
            if (Resources.Load<GameObject>(instance.Value) != null)
                Instantiate(Resources.Load<GameObject>(instance.Value), position, Quaternion.identity);
        }
    }

    public void StartGame()
    {
        // Loads the scene at build index 1.
        SceneManager.LoadScene(1);
    }

    public void Exit()
    {
        Application.Quit();
    }
}

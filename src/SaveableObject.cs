/*
 * Marks an object for saving. It registers with the scene's Game on Start and deregisters on
 * destroy. On request it describes itself as an instance element holding its name and its x and y
 * position, which Game.GenerateScene later uses as a Resources path to recreate it.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;

public class SaveableObject : MonoBehaviour
{

    [SerializeField]
    private string objectName;

    private Game helper;


    private void Awake()
    {
        // Found in Awake so that it is set before Start registers. If the scene has no Game,
        // helper stays null and Start throws.
        helper = FindObjectOfType<Game>();
    }
    private void Start()
    {
        helper.objects.Add(this);
    }
    private void OnDestroy()
    {
        // This also runs on scene unload, which keeps the list free of destroyed objects.
        helper.objects.Remove(this);
    }

    public XElement GetElement()
    {
        XAttribute xAttribute = new XAttribute("x", transform.position.x);
        XAttribute yAttribute = new XAttribute("y", transform.position.y);
        // The name becomes the element's text, beside the x and y attributes.
        XElement element = new XElement("instance", new object[] { objectName, xAttribute, yAttribute });
        return element;
    }

    public void DestroySelf()
    {

        Destroy(this.gameObject);
    }
}

/*
 * Holds a name, id and path for one piece of content, set once at construction.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ContentInfo
{
    public readonly string name;
    public readonly string id;
    public readonly string path;

    public ContentInfo(string name, string id, string path)
    {
        this.name = name;
        this.id = id;
        this.path = path;
    }
}

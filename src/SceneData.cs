/*
 * Holds a folder path and a list of scene name and flag pairs as a Unity asset, hands out that
 * list for editing, and sorts it by name on request.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Linq;

public class SceneData : ScriptableObject
{
    [SerializeField]
    public string folderpath;

    [SerializeField]
    List<SceneInfo> sceneinfos = new List<SceneInfo>();

    public List<SceneInfo> SceneInfos
    {
        get
        {
            return sceneinfos;
        }
    }

    [System.Serializable]
    public class SceneInfo
    {
        public string name;
        public bool iseneble;

        public SceneInfo(string _name, bool _iseneble)
        {
            name = _name;
            iseneble = _iseneble;
        }
    }

    public void InfoSort()
    {
        if (sceneinfos.Count > 0)
        {
            // ToList builds a new list, so any list fetched earlier through SceneInfos keeps its
            // old unsorted order.
            sceneinfos = sceneinfos.OrderBy(info => info.name).ToList();
        }
    }
}

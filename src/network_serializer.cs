using System.Collections;
using UnityEngine;

public class network_serializer : MonoBehaviour
{
    public string Serialize(Hashtable data)
    {
        return string.Empty;
    }

    public object Unserialize(string str)
    {
        return null;
    }
}

/*
 * Creates empty child objects under _parent, on _parent's layer, reached through the static inst
 * that Awake sets, so the last instance to wake is the one used and _parent must be assigned
 * first.
 */
using UnityEngine;

public class MyBut : MonoBehaviour
{
    public static MyBut inst;

    public Transform _parent;
    public UIFont _font;

    private void Awake()
    {
        inst = this;
    }

    public GameObject CreateSprite(string spriteName, Vector3 size)
    {
        GameObject go = new GameObject(spriteName);
        go.layer = _parent.gameObject.layer;
        go.transform.parent = _parent;
        go.transform.localScale = size;
        return go;
    }

    public GameObject CreateHUDText()
    {
        GameObject go = new GameObject("HUDText");
        go.layer = _parent.gameObject.layer;
        go.transform.parent = _parent;
        return go;
    }

    public Vector3 ResetLocalPosition(Vector3 position)
    {
        // Vector3 is a struct, so only the returned copy loses its z.
        position.z = 0f;
        return position;
    }
}

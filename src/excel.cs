using System.Collections;
using UnityEngine;

public class excel : MonoBehaviour
{
    public ArrayList paramList = new ArrayList();
}

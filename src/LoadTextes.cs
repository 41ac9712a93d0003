/*
 * Keeps the first instance that wakes in a static field; later instances leave it unchanged.
 */
using UnityEngine;

public class LoadTextes : MonoBehaviour
{
    public static LoadTextes _instance=null;


    void Awake()
    {
        if (_instance==null)
            _instance=this;
    }
    
}

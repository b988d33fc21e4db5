/*
 * At start, statically batches this object and its children into combined meshes.
 */
using UnityEngine;

public class Batch : MonoBehaviour
{
    void Start ()
    {
        StaticBatchingUtility.Combine(gameObject);
    }
}

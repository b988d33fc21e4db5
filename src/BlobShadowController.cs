/*
 * Keeps a shadow object 10 units above its parent, facing straight down and turned to follow the
 * parent's heading.
 */
using UnityEngine;

public class BlobShadowController : MonoBehaviour
{
    private Transform mTranform;

    void Start()
    {
        mTranform = transform;
    }

    void Update()
    {
        mTranform.position = mTranform.parent.position + Vector3.up * 10;
        mTranform.rotation = Quaternion.LookRotation(-Vector3.up, -mTranform.parent.forward);
    }
}

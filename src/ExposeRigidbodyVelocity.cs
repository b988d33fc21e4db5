using UnityEngine;

public class ExposeRigidbodyVelocity : MonoBehaviour {

  public Vector3 velo;

  // Use this for initialization
  void Start() {

  }

  // Update is called once per frame
  void Update() {
    // Copied each frame so the current velocity shows in the inspector.
    velo = GetComponent<Rigidbody>().velocity;
  }
}

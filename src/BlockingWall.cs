/*
 * Obstacle whose size comes from its box collider rather than its transform. Level saving stores
 * the collider's size and center, and loading restores them. The wall can also loop a texture
 * animation on its shared material. A static dictionary keyed by material lets only one wall per
 * material start that coroutine. That wall, on destroy, stops the animation and resets texture
 * scale and offset.
 */
using UnityEngine;
using ParkingGame.Levels;
using ParkingGame.Levels.Elements;
using System.Collections;
using System.Collections.Generic;

public class BlockingWall : Obstacle
{
    public enum AnimationType
    {
        None, Pointing, Scaling
    }

    public AnimationType animType = AnimationType.None;
    public Color animationColor1 = Color.black;
    public Color animationColor2 = Color.green;

    private BoxCollider boxCollider;
    private Material mat;
    private bool startedAnim;
    private const float animationSpeed = 0.8f;
    /// <summary>
    /// Static and shared by every wall; one entry per material being animated.
    /// </summary>
    private static Dictionary<Material, IEnumerator> activeAnims;

    protected override void Awake()
    {
        base.Awake();

        boxCollider = GetComponent<BoxCollider>();
        // sharedMaterial, so texture changes show on every renderer using this material.
        mat = GetComponent<Renderer>().sharedMaterial;
        if (activeAnims == null) activeAnims = new Dictionary<Material, IEnumerator>();
        PlayAnimation();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        StopAnimation();
    }

    protected override void ElementParametersLoaded()
    {
        base.ElementParametersLoaded();
        if (boxCollider == null) boxCollider = GetComponent<BoxCollider>();
        // Expects "BoxSize" and "BoxOffset" entries, each a float array of at least three values
        // (x, y, z).
        float[] boxSize = (float[])elementParameters["BoxSize"];
        boxCollider.size = new Vector3(boxSize[0], boxSize[1], boxSize[2]);
        boxSize = (float[])elementParameters["BoxOffset"];
        boxCollider.center = new Vector3(boxSize[0], boxSize[1], boxSize[2]);
    }

    protected override void ElementParametersSaving()
    {
        base.ElementParametersSaving();
        transform.localScale = Vector3.one; // Blocking walls are exception (their colliders determine their size)
        if (elementParameters == null) elementParameters = new Dictionary<object, object>();
        if (boxCollider == null) boxCollider = GetComponent<BoxCollider>();
        elementParameters["BoxSize"] = new float[] { boxCollider.size.x, boxCollider.size.y, boxCollider.size.z };
        elementParameters["BoxOffset"] = new float[] { boxCollider.center.x, boxCollider.center.y, boxCollider.center.z };
    }


    private void PlayAnimation()
    {
        // A material already present in activeAnims is left to the wall that started it.
        if (animType == AnimationType.None || activeAnims.ContainsKey(mat)) return;
        activeAnims.Add(mat, Animate(animType, mat));
        startedAnim = true;
        StartCoroutine(activeAnims[mat]);
    }

    private void StopAnimation()
    {
        // Only the wall that set startedAnim stops the animation; other walls on the same material
        // leave it running.
        if (animType == AnimationType.None || !startedAnim || !activeAnims.ContainsKey(mat)) return;
        mat.SetTextureScale("_MainTex", Vector2.one);
        mat.SetTextureOffset("_MainTex", Vector2.zero);
        StopCoroutine(activeAnims[mat]);
        activeAnims.Remove(mat);
    }

    private IEnumerator Animate(AnimationType type, Material material)
    {
        if (type == AnimationType.Pointing)
        {
            Vector2 offset = Vector2.zero;
            Color c1 = animationColor1;
            Color c2 = animationColor2;

            while (true)
            {
                // The offset scrolls at 0.8 units per second and wraps from -1 to 0 every 1.25 s.
                // Each wrap swaps c1 and c2, so the tint alternates direction each cycle.
                offset.y -= Time.deltaTime * animationSpeed;
                if (offset.y <= -1) { offset.y = 0; var temp = c1; c1 = c2; c2 = temp; }
                material.SetTextureOffset("_MainTex", offset);
                material.SetColor("_TintColor", Color.Lerp(c1, c2, Mathf.Abs(offset.y)));
                yield return new WaitForEndOfFrame();
            }
        }
        else if (type == AnimationType.Scaling)
        {
            while (true)
            {
                Vector2 scale = Vector2.one;
                Vector2 offset = Vector2.zero;

                float sign = -1;
                while (true)
                {
                    // Scale swings between 0.5 and 1 at 0.8 per second, so a half swing takes
                    // 0.625 s. The offset (1 - scale) / 2 keeps the texture centered; for example
                    // scale 0.6 gives offset 0.2.
                    scale += Vector2.one * Time.deltaTime * animationSpeed * sign;
                    offset = (Vector2.one - scale) / 2;
                    if (scale.x <= 0.5f) sign = 1;
                    if (scale.x >= 1) sign = -1;
                    material.SetTextureScale("_MainTex", scale);
                    material.SetTextureOffset("_MainTex", offset);
                    yield return new WaitForEndOfFrame();
                }
            }
        }
    }
}

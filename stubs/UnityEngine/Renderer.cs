// Stand-in for the Unity engine's Renderer (UnityEngine): the materials an object is drawn with and its lightmap; draws nothing; not Unity's code.
namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material[] materials = new Material[0];

        public int lightmapIndex = -1;

        public Material sharedMaterial
        {
            get
            {
                return materials.Length > 0 ? materials[0] : null;
            }
            set
            {
                if (materials.Length == 0)
                {
                    materials = new Material[1];
                }
                materials[0] = value;
            }
        }

        public Material[] sharedMaterials
        {
            get
            {
                return (Material[])materials.Clone();
            }
        }

        /// <summary>
        /// The first read gives this renderer its own copy of the shared material ("name (Instance)")
        /// and uses it from then on, so changes reach no other renderer.
        /// </summary>
        public Material material
        {
            get
            {
                Material shared = sharedMaterial;
                if (shared != null && shared.owner != this)
                {
                    materials[0] = new Material(shared);
                    materials[0].name = shared.name + " (Instance)";
                    materials[0].owner = this;
                }
                return sharedMaterial;
            }
        }
    }
}

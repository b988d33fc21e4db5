// Stand-in for the Unity engine's Behaviour (UnityEngine): a component that can be enabled and disabled; not Unity's code.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool isEnabled = true;

        public bool enabled
        {
            get
            {
                return isEnabled;
            }
            set
            {
                isEnabled = value;
                if (this is MonoBehaviour)
                {
                    Host.Refresh((MonoBehaviour)this);
                }
            }
        }
    }
}

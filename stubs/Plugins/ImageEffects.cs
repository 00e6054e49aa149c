// Stand-in for Unity Standard Assets image effects (UnityStandardAssets.ImageEffects.PostEffectsBase). Not Unity's code.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    /// <summary>Base of a camera image effect: checks support and makes the effect's materials.</summary>
    public class PostEffectsBase : MonoBehaviour
    {
        protected bool isSupported = true;

        /// <summary>A material for shader: the one given when there is one, else a new Material(shader);
        /// null (and the effect disabled) when the shader is missing.</summary>
        protected Material CheckShaderAndCreateMaterial(Shader s, Material m2Create)
        {
            if (s == null)
            {
                Debug.Log("Missing shader in " + ToString());
                enabled = false;
                return null;
            }
            if (m2Create != null) return m2Create;
            return new Material(s);
        }

        public virtual bool CheckResources()
        {
            Debug.Log("CheckResources () for " + ToString() + " should be overwritten.");
            return isSupported;
        }

        protected void Start() { CheckResources(); }
        protected void OnEnable() { isSupported = true; }

        /// <summary>Every effect is supported here (nothing is drawn).</summary>
        protected bool CheckSupport(bool needDepth)
        {
            isSupported = true;
            return true;
        }

        protected void ReportAutoDisable()
        {
            Debug.Log("The image effect " + ToString() + " has been disabled as it's not supported on the current platform.");
            enabled = false;
        }
    }
}

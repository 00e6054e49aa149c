/*
 * Applies a sorting layer name and order to every Renderer on this GameObject, in play mode and in
 * the editor, from Awake and whenever inspector values change through OnValidate.
 */
using UnityEngine;
[ExecuteInEditMode]
[RequireComponent(typeof(Renderer))]
public class SortingLayer : MonoBehaviour
{
    [SortingLayerAttribute, SerializeField]
    private string layerName = "Default";
    [SerializeField]
    private int orderInLayer;

    Renderer _renderer;

    void Awake()
    {
        LayerName = layerName;
        OrderInLayer = orderInLayer;
    }

    void OnValidate()
    {
        LayerName = layerName;
        OrderInLayer = orderInLayer;
    }

    public string LayerName
    {
        get {
            return this.layerName;
        }
        set {
            this.layerName = value;
            // Setting either property writes to all Renderers on the object, not just the one
            // RequireComponent guarantees.
            foreach (var rend in gameObject.GetComponents<Renderer>())
            {
                rend.sortingLayerName = layerName;
            }
        }
    }
    public int OrderInLayer
    {
        get {
            return this.orderInLayer;
        }
        set {
            this.orderInLayer = value;
            foreach (var rend in gameObject.GetComponents<Renderer>())
            {
                rend.sortingOrder = orderInLayer;
            }
        }
    }
}

/// <summary>
/// Carries no data; it only marks layerName.
/// </summary>
class SortingLayerAttribute : PropertyAttribute
{

}

/*
 * Copies fillamount onto the sibling UISprite when enabled and every LateUpdate, in the editor
 * too, so animating the field drives the sprite.
 */
using UnityEngine;
[ExecuteInEditMode]
[RequireComponent(typeof(UISprite))]
public class AnimatedFillAmount : MonoBehaviour {

    UISprite uisprite;

    [Range(0.0f, 1.0f)]
    public float fillamount = 1.0f;

    void OnEnable ()
    {
        uisprite = GetComponent<UISprite>();
        LateUpdate();
    }

    void LateUpdate()
    {
        uisprite.fillAmount = fillamount;  
    }
}

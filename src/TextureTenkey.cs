/*
 * Ten-key pad where releasing keys 1 to 9 cycles the matching renderer through the font textures,
 * while pressing key 10 sends the current per-key counts to the delegate. Counts are indexed by
 * key number minus one and wrap to 0 after the last texture.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class TextureTenkey : Tenkey
{
    [SerializeField] private List<Texture2D> fonts;
    [SerializeField] private List<Renderer> keys;

    /// <summary>
    /// Sized to the key renderer list once, in OnEnable, and kept across later enables.
    /// </summary>
    private List<int> pushcounts = new List<int>();

    private void OnEnable()
    {
        if (pushcounts.Count == 0)
        {
            for (int i = 0; i < keys.Count; i++)
            {
                pushcounts.Add(0);
            }
        }
    }

    public override void Init()
    {
    }

    public override void OnTenKey(EscapeSystem.Up3DObjEvent key)
    {
        int _keynumber = 0;
        int.TryParse(key.ObjName.Replace("Key", string.Empty), out _keynumber);
        AudioController.Play("Tenkey_Btn");
        key.AnimationPlay(0, "押す");
        
        if(_keynumber == 10)
        {
            if (pushedkey_delegate != null)
            {
                pushedkey_delegate(pushcounts);
            }
        }
    }

    public override void UpTenKey(EscapeSystem.Up3DObjEvent key)
    {
        int _keynumber = 0;
        string keyid = key.ObjName.Replace("Key", string.Empty);
        int.TryParse(keyid, out _keynumber);

        int keyindex = _keynumber - 1;

        base.UpTenKey(key);

        if(_keynumber != 10)
        {
            // Renderers are matched by name to the digits of the key's name, so Key3 needs a
            // renderer named 3.
            var keyrenderer = keys.Where(obj => obj.name == keyid).FirstOrDefault();

            if (keyrenderer != null && keyindex >= 0 && keyindex < pushcounts.Count)
            {
                pushcounts[keyindex] = (pushcounts[keyindex] < fonts.Count - 1) ? pushcounts[keyindex] + 1 : 0;

                keyrenderer.material.mainTexture = fonts[pushcounts[keyindex]];
            }
        }
    }
}

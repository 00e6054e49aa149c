/*
 * Ten-key pad whose keys Key1 to Key9 each cycle through a list of font textures on release, after
 * which the per-key counts go to the delegate. Key10 plays the press sound and animation but never
 * changes a texture.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class St24Tenkey : Tenkey
{
    [SerializeField] private List<Texture2D> fonts;
    [SerializeField] private List<Renderer> keys;

    /// <summary>
    /// One counter per key renderer, indexed by key number minus one, holding which font texture
    /// that key shows.
    /// </summary>
    private List<int> pushcounts = new List<int>();

    private void OnEnable()
    {
        // Filled only once, so counts survive the component being disabled and enabled again.
        if (pushcounts.Count == 0)
        {
            for (int _i = 0; _i < keys.Count; _i++)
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
    }

    public override void UpTenKey(EscapeSystem.Up3DObjEvent key)
    {
        int _keynumber = 0;
        string keyid = key.ObjName.Replace("Key", string.Empty);
        // If the name is not numeric, _keynumber stays 0 and keyindex is -1, so the key is
        // skipped by the range check.
        int.TryParse(keyid, out _keynumber);

        int keyindex = _keynumber - 1;

        base.UpTenKey(key);

        if (_keynumber != 10)
        {
            var keyrenderer = keys.Where(obj => obj.name == keyid).FirstOrDefault();

            if (keyrenderer != null && keyindex >= 0 && keyindex < pushcounts.Count)
            {
                // Wraps to 0 after the last texture: with 4 fonts a key goes 0, 1, 2, 3, 0.
                pushcounts[keyindex] = (pushcounts[keyindex] < fonts.Count - 1) ? pushcounts[keyindex] + 1 : 0;
 
                keyrenderer.material.mainTexture = fonts[pushcounts[keyindex]];
            }
        }

        if (pushedkey_delegate != null)
        {
            // The same list is passed after every release, key 10 included.
            pushedkey_delegate(pushcounts);
        }
    }
}

/*
 * Extension methods for NGUI labels and sprites that set numeric text with an optional format,
 * toggle the GameObject's active state, and set colour in whole or by alpha alone.
 */
using UnityEngine;
using System;
public static class NGUIExtention {

    #region UILabel
    public static void SetText(this UILabel _this, int value, string format = "")
    {
        // A null or empty format uses the default ToString; otherwise the format goes to the
        // numeric ToString, e.g. 1234 with "N0" gives "1,234" under a culture using comma
        // grouping.
        _this.text = string.IsNullOrEmpty(format) ? value.ToString() : value.ToString(format);
    }

    public static void SetText(this UILabel _this, Decimal value, string format = "")
    {
        _this.text = string.IsNullOrEmpty(format) ? value.ToString() : value.ToString(format);
    }

    public static void SetText(this UILabel _this, float value, string format = "")
    {
        _this.text = string.IsNullOrEmpty(format) ? value.ToString() : value.ToString(format);
    }


    public static void SetActive(this UILabel _this, bool arg_flag)
    {
        _this.gameObject.SetActive(arg_flag);
    }

    public static void SetColor(this UILabel _this, Color arg_color)
    {
        _this.color = arg_color;
    }

    public static void SetColor(this UILabel _this, float arg_alpha)
    {
        // Keeps the current RGB and replaces only alpha; e.g. red at alpha 1 with 0.5 becomes
        // half-transparent red.
        _this.color = new Color(_this.color.r, _this.color.g, _this.color.b, arg_alpha);
    }

    public static void SetColor(this UILabel _this, Color arg_color, float arg_alpha)
    {
        // Takes RGB from the given colour and ignores its alpha in favour of arg_alpha.
        _this.color = new Color(arg_color.r, arg_color.g, arg_color.b, arg_alpha);
    }

    #endregion

    #region UIBasicSprite

    public static void SetActive(this UIBasicSprite _this, bool arg_flag)
    {
        _this.gameObject.SetActive(arg_flag);
    }

    public static void SetColor(this UIBasicSprite _this, Color arg_color)
    {
        _this.color = arg_color;
    }

    public static void SetColor(this UIBasicSprite _this, float arg_alpha)
    {
        _this.color = new Color(_this.color.r, _this.color.g, _this.color.b, arg_alpha);
    }

    public static void SetColor(this UIBasicSprite _this, Color arg_color, float arg_alpha)
    {
        _this.color = new Color(arg_color.r, arg_color.g, arg_color.b, arg_alpha);
    }
    #endregion
}

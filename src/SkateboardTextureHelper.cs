/*
 * Maps each skateboard skin to a texture offset and applies it to a board's renderer. Skins sit in
 * a grid on one texture: seven columns spaced 0.13671875 apart in u, in two rows at v 0 and v
 * 0.7441406. GetUVOffsetOfSkin turns a skin into its grid offset, and SetSkateboardSkin writes
 * that offset onto the board's second material so the visible part of the texture shifts to the
 * chosen skin.
 */
using UnityEngine;

public class SkateboardTextureHelper
{
    /// <summary>
    /// The first seven values fill the row at v 0 and the next seven the row at v 0.7441406, each
    /// in column order.
    /// </summary>
    public enum SkateboardSkins
    {
        NATURE = 0,
        GRAFITI,
        MYSTERIOUS,
        HEAVYMETAL,
        SPIRAL,
        CASHBACK,
        ET,
        BONES, 
        BRAINONFIRE,
        MUSICAL,
        SKULLS,
        MOSAIC,
        STRANGEROUS,
        RIDDLER,

        /// <summary>
        /// COUNT is not a skin; it holds the number of skins listed above, 14.
        /// </summary>
        COUNT,
    }

    public static Vector2 GetUVOffsetOfSkin(SkateboardSkins skin)
    {
        Vector2 uv = new Vector2(0.0f, 0.0f);

        // The u offset is the column index times 0.13671875, so SPIRAL in column 4 gets 4 ×
        // 0.13671875 = 0.546875.
        switch (skin)
        {
            case SkateboardSkins.NATURE:
                uv = new Vector2(0.0f, 0.0f);
                break;
            case SkateboardSkins.GRAFITI:
                uv = new Vector2(0.13671875f, 0.0f);
                break;
            case SkateboardSkins.MYSTERIOUS:
                uv = new Vector2(0.2734375f, 0.0f);
                break;
            case SkateboardSkins.HEAVYMETAL:
                uv = new Vector2(0.41015625f, 0.0f);
                break;
            case SkateboardSkins.SPIRAL:
                uv = new Vector2(0.546875f, 0.0f);
                break;
            case SkateboardSkins.CASHBACK:
                uv = new Vector2(0.68359375f, 0.0f);
                break;
            case SkateboardSkins.ET:
                uv = new Vector2(0.8203125f, 0.0f);
                break;
            case SkateboardSkins.BONES:
                uv = new Vector2(0.0f, 0.7441406f);
                break;
            case SkateboardSkins.BRAINONFIRE:
                uv = new Vector2(0.13671875f, 0.7441406f);
                break;
            case SkateboardSkins.MUSICAL:
                uv = new Vector2(0.2734375f, 0.7441406f);
                break;
            case SkateboardSkins.SKULLS:
                uv = new Vector2(0.41015625f, 0.7441406f);
                break;
            case SkateboardSkins.MOSAIC:
                uv = new Vector2(0.546875f, 0.7441406f);
                break;
            case SkateboardSkins.STRANGEROUS:
                uv = new Vector2(0.68359375f, 0.7441406f);
                break;
            case SkateboardSkins.RIDDLER:
                uv = new Vector2(0.8203125f, 0.7441406f);
                break;
            default:
                // COUNT or any out-of-range cast lands here and keeps the (0, 0) default, which
                // shows the NATURE skin.
                Singleton<Platform>.Instance.LogWarning("Unknown skin-type: ");
                break;
        }

        return uv;
    }

    /// <summary>
    /// Returns false and changes nothing when the board is null; the ref parameter is never
    /// reassigned.
    /// </summary>
    public static bool SetSkateboardSkin(ref GameObject skateboard, SkateboardSkins newSkin)
    {
        Vector2 uv = GetUVOffsetOfSkin(newSkin);

        if (skateboard != null)
        {
            // Only material index 1 is offset, so the board's renderer needs at least two
            // materials.
            skateboard.renderer.materials[1].mainTextureOffset = uv;
            return true;
        }

        return false;
    }
    
}

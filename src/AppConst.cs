using UnityEngine;

/// <summary>
/// Fixed game data.
/// </summary>
public static class AppConst
{
    /// <summary>
    /// Words not allowed in user names.
    /// </summary>
    public static readonly string[] Gl_name =
    {
        "fuck", "shit", "bitch", "bastard", "asshole", "idiot",
        "傻逼", "他妈的", "操你", "混蛋", "贱人", "白痴"
    };

    /// <summary>
    /// The 9 player colours, once for each of the 3 roles (index (role - 1) * 9 + colour - 1).
    /// </summary>
    public static readonly Color[] g_colors = rolesColors(new Color[]
    {
        new Color(1f, 0.27f, 0.27f),   // red
        new Color(1f, 0.6f, 0.13f),    // orange
        new Color(1f, 0.9f, 0.1f),     // yellow
        new Color(0.3f, 0.85f, 0.3f),  // green
        new Color(0.2f, 0.85f, 0.95f), // cyan
        new Color(0.25f, 0.5f, 1f),    // blue
        new Color(0.65f, 0.35f, 1f),   // purple
        new Color(1f, 0.45f, 0.8f),    // pink
        new Color(1f, 1f, 1f)          // white
    });

    /// <summary>
    /// The city: map start and size (x, z); buildings stand inside this square.
    /// </summary>
    public static readonly CityModels[] g_cityDatas =
    {
        new CityModels(new Vector3(-50, 0, -50), new Vector3(100, 0, 100))
    };

    /// <summary>
    /// Size of one path-finding cell.
    /// </summary>
    public static readonly Vector3 mapUnitSize = new Vector3(2, 0, 2);

    private static Color[] rolesColors(Color[] colors)
    {
        Color[] all = new Color[colors.Length * 3];
        for (int i = 0; i < all.Length; i++)
        {
            all[i] = colors[i % colors.Length];
        }
        return all;
    }
}

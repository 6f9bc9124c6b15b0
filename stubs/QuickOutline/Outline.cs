// Stand-in for QuickOutline's Outline (outline effect asset, global namespace): holds how and in
// which colour and width its object is outlined; nothing is drawn.
using UnityEngine;

public class Outline : MonoBehaviour
{
    public enum Mode
    {
        OutlineAll,
        OutlineVisible
    }

    [SerializeField] private Mode outlineMode;
    [SerializeField] private Color outlineColor = Color.white;
    [SerializeField] private float outlineWidth = 2f;

    public Mode OutlineMode
    {
        get => outlineMode;
        set => outlineMode = value;
    }

    public Color OutlineColor
    {
        get => outlineColor;
        set => outlineColor = value;
    }

    public float OutlineWidth
    {
        get => outlineWidth;
        set => outlineWidth = value;
    }
}

/*
 * Represents one selectable cell of the controller navigation grid found among its parents.
 * Neighbours in four directions are wired in the inspector. Selection is driven from outside
 * through Select or SelectWithoutSound and DeselectImmediate. A selected node takes the grid's
 * selected color, scales to 1.12 and shows its controller icon, while deselecting restores the
 * default color and scale 1 and hides the icon. Interact fires the inspector-set event.
 */
namespace _scripts._by_scene._store._ui._controller_navigation;

using _scripts._by_scene._store._common;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;
using Produktivkeller.SimpleAudioSolution.Access;

public class GridNode : MonoBehaviourInStore
{
    [SerializeField] private GridNode neighborUp;
    [SerializeField] private GridNode neighborDown;
    [SerializeField] private GridNode neighborLeft;
    [SerializeField] private GridNode neighborRight;
    [SerializeField] private UnityEvent onInteract;
    [SerializeField] private Image controllerIcon;
    [SerializeField] private TMP_Text textToColor;

    private Image _nodeImage;
    private TMP_Text _text;
    private Button _button;
    private BaseControllerNavigationGrid _controllerNavigationGrid;

    private float selectedScale = 1.12f;
    
    private bool _isReady;

    /// <summary>
    /// Needs a BaseControllerNavigationGrid on a parent and an assigned controllerIcon. The node
    /// tells the grid it is ready only after the default color has been applied.
    /// </summary>
    protected override void OnInitializeInStore()
    {
        _controllerNavigationGrid = GetComponentInParent<BaseControllerNavigationGrid>();
        _nodeImage = GetComponent<Image>();
        
        // An explicit textToColor wins; otherwise the first TMP_Text on this object or its
        // children gets tinted.
        if (textToColor)
        {
            _text = textToColor;
        }
        else
        {
            _text = GetComponentInChildren<TMP_Text>();
        }
        
        _button = GetComponent<Button>();

        SetColor(_controllerNavigationGrid.GetDefaultColor());
        _isReady = true;
        _controllerNavigationGrid.NotifyNodeIsReady();
        controllerIcon.enabled = false;
    }

    public bool IsReady() => _isReady;

    public void SelectWithoutSound()
    {
        SetColor(_controllerNavigationGrid.GetSelectedColor());
        SetScale(selectedScale);
        controllerIcon.enabled = true;
            
        // With button selection on, the Unity Button is selected as well. Otherwise the Button is
        // disabled while highlighted, and DeselectImmediate turns it back on.
        if (_controllerNavigationGrid.UseButtonSelectOnHighlight)
        {
            _button.Select();
        }
        else
        {
            _button.enabled = false;
        }
    }
        
    public void Select()
    {
        SoundAccess.GetInstance().PlayOneShot2D("/SFX/Shop/Desk In Store/Select Application", true);
        SelectWithoutSound();
    }
    
    public void Interact()
    {
        onInteract?.Invoke();
    }

    private void SetColor(Color color)
    {
        if (_nodeImage != null)
        {
            _nodeImage.color = color;
        }
        
        if (_text != null)
        {
            _text.color = color;
        }
    }

    /// <summary>
    /// Each getter returns the inspector reference, which is null when left unassigned.
    /// </summary>
    public GridNode GetNeighborUp() => neighborUp;
    public GridNode GetNeighborDown() => neighborDown;
    public GridNode GetNeighborLeft() => neighborLeft;
    public GridNode GetNeighborRight() => neighborRight;

    private void SetScale(float scale)
    {
        transform.localScale = new Vector3(scale, scale, scale);
    }

    public void DeselectImmediate()
    {
        if (!_controllerNavigationGrid.UseButtonSelectOnHighlight && !_button.enabled)
        {
            _button.enabled = true;
        }
            
        controllerIcon.enabled = false;
        SetColor(_controllerNavigationGrid.GetDefaultColor());
        SetScale(1.0f);
    }
}

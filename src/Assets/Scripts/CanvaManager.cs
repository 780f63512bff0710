/*
 * Holds references to the shared UI elements and exposes them through a static instance that other
 * scripts read in their Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvaManager : MonoBehaviour
{
    public static CanvaManager instance;

    public GameObject _allHearts;
    
    public GameObject _heart1;
    public GameObject _heart2;
    public GameObject _heart3;

    public Animator _fadeSystem;

    public GameObject _showInfo;
    public GameObject _imageToShow;
    public GameObject _woodSign;
    public GameObject _textToShow;

    public Text _textOCC;
    public GameObject _PanelSignInfo;

    public GameObject _textWhenDie;

    //------------
    void Awake()
    {
        // Set in Awake so it is already assigned when other scripts read it in Start.
        instance = this;
    }
    
    //------------
    void Start()
    {
        _textOCC.text = "";
        _PanelSignInfo.SetActive(false);
    }
}

/*
 * Lets the player open a chest with E while inside its trigger. Opening freezes movement and shows
 * a sign on the shared canvas with a sequence of texts and matching images. Each Space release
 * advances the text and image indexes together. After the last text, the next release closes the
 * sign, resets the indexes, restores movement and swaps to the empty-chest sprite. Reopening
 * replays the same sequence from the start, with a different prompt.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChestScript : MonoBehaviour
{
    private GameObject _player;

    //-------------------
    public Sprite _openChest;
    public Sprite _emptyChest;

    //-------------------
    private GameObject _showInfo;
    private Image _woodSign;
    private Image _imageToShow;
    private UnityEngine.Video.VideoClip _videoToShow;
    private Text _textToShow;
    private Text _textOCC;

    //--------------------
    private int _indexImageToShow = 0;
    public Sprite[] _allImagesToShow;
    
    //-------------------
    private int _indexTextToShow = 0;
    public string[] _allTextesToShow;
    
    /// <summary>
    /// _inRange gates E presses, and _isOpen blocks reopening and re-prompting while the sign is
    /// shown.
    /// </summary>
    private bool _inRange = false;
    private bool _isOpen = false;

    private bool _isAlreadyOpen = false;

    private void Start()
    {
        _player = GameObject.FindWithTag("Player"); 
        _showInfo = CanvaManager.instance._showInfo;
        
        _woodSign = CanvaManager.instance._woodSign.GetComponent<Image>(); //la planche (image picture en dessous)
        _imageToShow = CanvaManager.instance._imageToShow.GetComponent<Image>(); //l'image picture (le skin de l'item)
        _textToShow = CanvaManager.instance._textToShow.GetComponent<Text>();
        _textOCC = CanvaManager.instance._textOCC;
        _indexTextToShow = 0;
        _indexImageToShow = 0;
    }

    //--------------------------
    private void Update()
    {
        if(Input.GetKeyDown(KeyCode.E) && _inRange && !_isOpen)
        {
            OpenChest();
        }
        if(Input.GetKeyUp(KeyCode.Space) && _isOpen)
        {
            ShowNewTextAndImage();
        }
    }

    //-------------------------
    private void OnTriggerEnter2D(Collider2D other)
    {
        // The prompt appears only on entering. Because OpenChest clears _inRange, the player must
        // leave and re-enter the trigger to open the chest again.
        if(other.CompareTag("Player") && !_isOpen)
        {
            _inRange = true;
            if(!_isAlreadyOpen){
                _textOCC.text = "Press E to open";
            }
            else{
                _textOCC.text = "Press E to open again";
            }
        }
    }
    
    //------------------------
    private void OnTriggerExit2D(Collider2D other)
    {
        if(other.CompareTag("Player"))
        {
            _inRange = false;
            _textOCC.text = "";
        }
    }
    //------------------------
    private void OpenChest(){
        _textToShow.text = "";
        _isOpen = true;
        _inRange = false;
        _textOCC.text = "";
        _player.GetComponent<PlayerController>()._canMove = false;
        GetComponent<SpriteRenderer>().sprite = _openChest;
        ShowInfo();
    }
    //------------
    private void ShowInfo(){
        _showInfo.SetActive(true);
        // Raises both alphas by half the frame's delta time on each pass until the sign is fully
        // opaque, all within this one call.
        while(_woodSign.color.a < 1) //fade out
        {
            _imageToShow.color = new Color(_imageToShow.color.r, _imageToShow.color.g, _imageToShow.color.b, _imageToShow.color.a + Time.deltaTime / 2); //image picture
            _woodSign.color = new Color(_woodSign.color.r, _woodSign.color.g, _woodSign.color.b, _woodSign.color.a + Time.deltaTime / 2); // woodSign
        }
        // The prompt depends on whether the text shown now is the last one: with 3 texts, index 0
        // gives continue, and with 1 text it gives close.
        if(_indexTextToShow + 1 >= _allTextesToShow.Length)
        {
            _textOCC.text = "Press Space to close"; //si texte en dernier, context pour close
        }
        else{
            _textOCC.text = "Press Space to continue";
        }
        _textToShow.text = _allTextesToShow[_indexTextToShow];
        ++_indexTextToShow; //pour continuer a monter dans l'index la premiere fois
        
        // A missing or null sprite hides the image by making it transparent instead of showing the
        // previous one.
        if(_indexImageToShow >= _allImagesToShow.Length || _allImagesToShow[_indexImageToShow] == null){
            _imageToShow.color = new Color(_imageToShow.color.r, _imageToShow.color.g, _imageToShow.color.b, 0); //permet de rendre l'image transparente pour eviter l'erreur de n'avoir pas de data
        }
        else{
            _imageToShow.color = new Color(_imageToShow.color.r, _imageToShow.color.g, _imageToShow.color.b, 1);
            _imageToShow.sprite = _allImagesToShow[_indexImageToShow];
        }
        ++_indexImageToShow; //pour continuer a monter dans l'index la premiere fois
    }

    //------------------
    private void ShowNewTextAndImage()
    {
        // Worked run with 3 texts and 1 image: ShowInfo shows text 0 and image 0, leaving both
        // indexes at 1. The next presses show text 1 with the image hidden, then text 2 with the
        // close prompt. The fourth press arrives here with index 3 and closes the chest.
        if(_indexTextToShow >= _allTextesToShow.Length) //permet de ne plus level up les index et de close l'item
        {
            CloseChest();
            return;
        }
        if(_indexImageToShow >= _allImagesToShow.Length)
        {
            _imageToShow.color = new Color(_imageToShow.color.r, _imageToShow.color.g, _imageToShow.color.b, 0);
        }
        else{
            _imageToShow.color = new Color(_imageToShow.color.r, _imageToShow.color.g, _imageToShow.color.b, 1);
            _imageToShow.sprite = _allImagesToShow[_indexImageToShow];
        }
        ++_indexImageToShow;
        _textToShow.text = _allTextesToShow[_indexTextToShow];
        ++_indexTextToShow;

        // Checked after the increment, so the close prompt appears together with the last text.
        if(_indexTextToShow >= _allTextesToShow.Length) //level up les index et permet de montrer le bouton pour close
        {
            _textOCC.text = "Press Space to close";
        }
           
    }
    //--------------------------
    private void CloseChest()
    {
        // The alphas go back to 0 so the next ShowInfo fades in from transparent again.
        _indexTextToShow = 0;
        _indexImageToShow = 0;
        _isAlreadyOpen = true;
        _isOpen = false;
        _textOCC.text = "";
        _showInfo.SetActive(false);
        _imageToShow.color = new Color(_imageToShow.color.r, _imageToShow.color.g, _imageToShow.color.b, 0);
        _woodSign.color = new Color(_woodSign.color.r, _woodSign.color.g, _woodSign.color.b, 0);
        _textToShow.text = "";
        _player.GetComponent<PlayerController>()._canMove = true;
        GetComponent<SpriteRenderer>().sprite = _emptyChest;
    }
}

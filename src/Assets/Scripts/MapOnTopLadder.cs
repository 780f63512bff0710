using UnityEngine;

public class MapOnTopLadder : MonoBehaviour
{
    public BoxCollider2D _boxCollider2D;
    private int _layerGround;
    private int _layerDefault;
    private GameObject _player;
    private Transform _playerFeet;
    
    //----------
    void Start()
    {
        _player = GameObject.FindWithTag("Player");
        _playerFeet = GameObject.FindWithTag("PlayerFeet").transform; //le character a les rigidbodys 2d, donc empeche d'aller chercher le transform du characterController.
        _layerGround = LayerMask.NameToLayer("Ground");
        _layerDefault = LayerMask.NameToLayer("Default");
    }

    //--------------
    void Update()
    {
        if(_playerFeet.position.y <= transform.position.y + 0.5) //la plateforme est sous le joueur
        {
            _boxCollider2D.isTrigger = true; //traverse la plateforme
            gameObject.layer = _layerDefault; //met un layer neutre sur la plateforme pour que le joueur puisse passer par dessous (facilite pour que joueur retombe bien au sol)
        }
        else
        {
            if(_player.GetComponent<PlayerController>()._isOnLadder)
            {
                _boxCollider2D.isTrigger = true;
                gameObject.layer = _layerDefault;
            }    
            else{
                _boxCollider2D.isTrigger = false;
                gameObject.layer = _layerGround;
            }
        }
    }
}

/*
 * Shows a sign's text on a shared UI panel when the player stands in its trigger and presses E.
 * Start gets the prompt text and panel from CanvaManager.instance, so that instance must exist
 * first. It reads the message from the sign's own child Text. Trigger enter and exit set the
 * prompt and _inRange. ReadSign opens the panel for _timeToRead seconds through a coroutine and
 * marks the sign as read, which changes the prompt.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SignScript : MonoBehaviour
{
    // Script used in sign gameobject
    private GameObject _player;
    private GameObject _panelSignInfo;
    private Text _textSignInfo;
    private Text _textOCC;
    private Text _textToShow;
    private bool _inRange;
    /// <summary>
    /// Once set, the enter prompt says "read again". Nothing sets it back to false.
    /// </summary>
    private bool _isAlreadyOpen;
    public float _timeToRead = 3f;

    private void Start()
    {
        _player = GameObject.FindWithTag("Player");

        _textOCC = CanvaManager.instance._textOCC;
        _panelSignInfo = CanvaManager.instance._PanelSignInfo;
        // The first Text under the panel receives the sign's message.
        _textSignInfo = _panelSignInfo.GetComponentInChildren<Text>();
        _textToShow = GetComponentInChildren<Text>();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.E) && _inRange)
        {
            ReadSign();
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            _inRange = true;

            if (!_isAlreadyOpen)
            {
                _textOCC.text = "Press E to read";
            }
            else
            {
                _textOCC.text = "Press E to read again";
            }
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            _inRange = false;

            _textOCC.text = "";
        }
    }

    private void ReadSign()
    {
        StartCoroutine(ActiveSign());
        _textOCC.text = "";
        _isAlreadyOpen = true;
    }

    private IEnumerator ActiveSign()
    {
        _panelSignInfo.SetActive(true);
        _textSignInfo.text = _textToShow.text;

        yield return new WaitForSeconds(_timeToRead);

        _textSignInfo.text = "";
        _panelSignInfo.SetActive(false);
    }
}

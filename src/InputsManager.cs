/*
 * Turns each connected joystick into a possible player. Awake makes one inactive Player slot per
 * joystick name, and Update watches each slot's StartP button to spawn a random character and
 * activate it. From then on, each frame passes that controller's axes to the character's
 * MovementController and its button presses to PlayerInventory.Action. Controller n uses the input
 * names ending in Pn.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class InputsManager : MonoBehaviour
{
    public class Player
    {
        private MovementController _movementController;
        private PlayerInventory _playerInventory;
        private bool _activated;

        public Player()
        {
            _activated = false;
        }
        public Player(MovementController mC, PlayerInventory pI)
        {
            _movementController = mC;
            _playerInventory = pI;
            _activated = false;
        }

        public void SetPlayer(MovementController mC, PlayerInventory pI)
        {
            _movementController = mC;
            _playerInventory = pI;
        }

        public MovementController controller
        {
            get { return _movementController; }
        }

        public PlayerInventory inventory
        {
            get { return _playerInventory; }
        }

        public bool activated
        {
            get { return _activated; }
            set { _activated = value; }
        }
    }

    private List<Player> _activePlayers;
    private List<bool> _activeControllers;
    private int currentPlayers;
    [SerializeField]
    private Transform[] _playerSpawnPoints;
    [SerializeField]
    private GameObject[] _playerPrefabs;

    private void Awake()
    {
        _activePlayers = new List<Player>();
        _activeControllers = new List<bool>();
        // Slots are counted only here, so a joystick connected later gets no slot.
        for (int i = 0; i < Input.GetJoystickNames().Length; i++)
        {
            _activePlayers.Add(new Player());
            _activeControllers.Add(false);
        }
        currentPlayers = 0;
    }
    private void JoinParty(int index)
    {
        int tmpRand = UnityEngine.Random.Range(0, 4);
        // Spawn points follow join order (currentPlayers), not the controller index. The character
        // is one of the first four prefabs, picked at random.
        GameObject tmpGameObject = Instantiate(_playerPrefabs[tmpRand], _playerSpawnPoints[currentPlayers].position, _playerPrefabs[tmpRand].transform.rotation);
        _activePlayers[index].SetPlayer(tmpGameObject.GetComponent<MovementController>(), tmpGameObject.GetComponent<PlayerInventory>());
        currentPlayers++;
    }
    // Start is called before the first frame update
    void Start()
    {
        Debug.Log(Input.GetJoystickNames().Length);
        AudioManager.instance.Play("bg");
        AudioManager.instance.Play("bar_ambience");

    }

    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < _activeControllers.Count; i++)
        {
            if (Input.GetButtonDown("StartP" + (i + 1).ToString()) && (_activeControllers[i] == false) && currentPlayers < 4)
            {
                JoinParty(i);
                // activated is set only after JoinParty has filled in the controller and
                // inventory, because the block below uses both.
                _activePlayers[i].activated = true;
                _activeControllers[i] = true;
                Debug.Log(i.ToString() + " joined party!");
            }

            if (_activePlayers[i].activated == true)
            {
                _activePlayers[i].controller.OnMoveInput(Input.GetAxis("VerticalP" + (i + 1).ToString()), Input.GetAxis("HorizontalP" + (i + 1).ToString()));
                // GetButtonDown is true only on the frame of the press, so the inventory sees a
                // one-frame action pulse.
                _activePlayers[i].inventory.Action(Input.GetButtonDown("ButtonP" + (i + 1).ToString()));
            }
        }
    }

    public int GetCurrentPlayers()
    {
        return currentPlayers;
    }
}

/*
 * Each LateUpdate sets a base sorting order for every renderer under the player except the shadow.
 * The base sits just above the boat's JugadorPosicion sprite while embarking or disembarking and
 * equals it at sea. In other states it comes from Geometry.CalculateGroundSorting of
 * PlayerMovement's groundedPosition and floor. Only the change from the previous base is added, so
 * each renderer keeps its authored offset from the others.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerSorting : MonoBehaviour
{
	/// <summary>
	/// Base applied last frame, starting at 0, so authored orders act as offsets: a base going from
	/// 120 to 135 adds 15, taking a renderer authored at 2 from 122 to 137.
	/// </summary>
	private int sortingOrder;
    private List<Renderer> _renderers;

    private PlayerMovement _playerMovement;
    private LevelManager _levelManager;
    private SpriteRenderer srBoat;

    public Renderer _smokeRenderer;
    private bool _smokeOnTop = true;

    private void Start()
    {
        _playerMovement = PlayerMovement.Instance;
        _levelManager = LevelManager.Instance;

        _renderers = new List<Renderer>();
        GetComponentsInChildren<Renderer>(true, _renderers);

        // The shadow's order is set by PlayerMovement.DrawShadow instead.
        _renderers.Remove(_playerMovement._shadow.GetComponent<Renderer>());

        if (Boat.Instance)
        {
            srBoat = Boat.Instance.transform.Find("Pivote/JugadorPosicion").GetComponent<SpriteRenderer>();
        }
    }


    private void LateUpdate()
    {
        int newSortingOrder = 0;

        if (_levelManager.playerState == LevelManager.PlayerState.DISEMBARKING || _levelManager.playerState == LevelManager.PlayerState.EMBARKING)
        {
            if(srBoat == null)
            {
                srBoat = Boat.Instance.transform.Find("Pivote/JugadorPosicion").GetComponent<SpriteRenderer>();
            }

            newSortingOrder = srBoat.sortingOrder + 1000; // Para que el player esté siempre por encima del barco
        }
        else if (_levelManager.playerState != LevelManager.PlayerState.ON_SEA)
        {
            newSortingOrder = Geometry.CalculateGroundSorting(_playerMovement.groundedPosition.y, _playerMovement.floor, -0.4f);
            newSortingOrder += Geometry.SortingOffset;
        }
        else if(Boat.Instance)
        {
            if (srBoat == null)
            {
                srBoat = Boat.Instance.transform.Find("Pivote/JugadorPosicion").GetComponent<SpriteRenderer>();
            }

            newSortingOrder = srBoat.sortingOrder;
        }

        int oldSortingOrder = this.sortingOrder;
        this.sortingOrder = newSortingOrder;
        int delta = newSortingOrder - oldSortingOrder;

		for (int idxRenderer = 0; idxRenderer < _renderers.Count; idxRenderer++)
        {
            _renderers [idxRenderer].sortingOrder += delta;
        }
    }

    private void BringSmokeOnTop()
    {
        // The flag keeps the 2000 shift from being applied twice; it starts true, so lowering must
        // come first.
        if (!_smokeOnTop)
        {
            _smokeOnTop = true;
            _smokeRenderer.sortingOrder += 2000;
        }
    }

    private void SendSmokeToBottom()
    {
        if (_smokeOnTop)
        {
            _smokeOnTop = false;
            _smokeRenderer.sortingOrder -= 2000;
        }
    }
}

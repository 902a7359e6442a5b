using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Tower manager.
/// Singleton that manages tower input and manipulaion 
/// (raycasting for tiles, casting spells, etc.). Also provides
/// access to the towers unlocked for the current game mode.
/// </summary>
public class TowerManager : Singleton<TowerManager>
{
    public bool CastingSpell = false;

    public LayerMask gameLayer;
    [SerializeField]
	private GameObject TileSelected;

	/// <summary>
	/// These tags must match the tags set on the scene objects exactly.
	/// </summary>
	private const string TileTag = "tile";
	private const string TileMenuTag = "tile_menu";
	private const string FactoryTag = "factory";

	AmmoFactory factory;
    /// <summary>
    /// Empty tiles use a wide, flat collider; tiles with a tower use a square one shifted up by
    /// 0.6.
    /// </summary>
    Vector2 tileColliderSize = new Vector2(3, 1.8f);
    Vector2 towerColliderSize = new Vector2(3, 3);

    void Start ()
    {
        factory = FindObjectOfType<AmmoFactory>();
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    void Update() {

		// While a spell is armed, taps do not select tiles and any open tile menu is closed.
		if (!CastingSpell) {
            
			if (Input.touchCount > 0 ) {

				if (Input.GetTouch(0).phase ==  TouchPhase.Began){
					// Only a single finger that begins its touch outside any UI element selects a
					// tile.
					if(!EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId) && Input.touchCount == 1)
                        SelectTile ();
				}
			}
		} else {
			
			if(TileSelected != null && TileSelected.activeInHierarchy) {
				RemoveSelection();
				
			}
			
		}
	}

    // Returns the towers unlocked for the current game mode
    public TowerUnlocked[] GetTowersUnlocked()
    {
        switch (Singleton<GameManager>.Instance.gameMode)
        {
            case GameMode.CampaignMode:
                return Singleton<LevelManager>.Instance.Towers;
            case GameMode.HordeMode:
                return Singleton<GameManager>.Instance.UserGame.ProgressCampain.Towers;
            case GameMode.ArenaMode:
                return Singleton<ArenaManager>.Instance.Towers;
            case GameMode.None:
            default:
                return null;
        }
    }
    
    /// <summary>
    /// Removes the resources.
    /// </summary>
    /// <param name="gold">Gold.</param>
    /// <param name="ammo">Ammo.</param>
    public void RemoveResources(int gold = 0, int ammo = 0)
	{
        try
        {
            // Only gold is taken away; the ammo argument is ignored, and any exception is
            // swallowed.
            Singleton<ResourcesManager>.Instance.RemoveResources(gold: gold);
        }
        catch (System.Exception)
        {
        }
		
	}

	/// <summary>
	/// Checks the ammo.
	/// </summary>
	/// <returns><c>true</c>, if ammo was checked, <c>false</c> otherwise.</returns>
	/// <param name="ammo">Ammo.</param>
	public bool CheckAmmo(int ammo)
	{
		return Singleton<ResourcesManager>.Instance.GetAmmo () >= ammo;
	}

	/// <summary>
	/// Checks the cost.
	/// </summary>
	/// <returns><c>true</c>, if cost was checked, <c>false</c> otherwise.</returns>
	/// <param name="price">Price.</param>
	public bool CheckCost(int price)
	{
		return Singleton<ResourcesManager>.Instance.GetGold() >= price;
	}

	public void SellTower(int gold)
	{
		// Puts the collider back to the empty-tile shape before the selection is cleared, because
		// TileSelected is still the menu under the tile.
		SetColliderScale (TileSelected.transform.parent.gameObject, false);
		RemoveSelection ();
		// The sale price is passed as the gold argument and added to the player's gold.
		Singleton<ResourcesManager> .Instance.AddResources (gold);
	}

    public void SetColliderScale(GameObject tile, bool isTower)
    {
        BoxCollider2D collider = tile.GetComponent<BoxCollider2D>();
        collider.offset = isTower ? new Vector2(0, 0.6f) : new Vector2(0, 0);
        collider.size = isTower ? towerColliderSize : tileColliderSize;
    }

    /// <summary>
    /// Selects the tile.
    /// </summary>
    private void SelectTile(){
		//do the raytracing....
		
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        // Checks every hit along the ray, up to 1000 units deep, on the game layer.
        RaycastHit2D[] hits = Physics2D.GetRayIntersectionAll(ray, 1000, gameLayer);

        // Any earlier selection and the factory menu are closed before the new hit is handled.
        RemoveSelection();

        for (int i = 0; i < hits.Length; i++)
        {

			if(hits[i].collider != null)
            {

                if (hits[i].collider.tag.Equals(TileTag))
                {

                    TileSelected = FindTagInChildren(hits[i].collider.gameObject, TileMenuTag);

                    if (TileSelected!= null)
                    {
                        TileSelected.SetActive(true);
                        // Stops at the first tile that has a menu child; a tile with no menu lets
                        // the search go on to later hits.
                        break;
                    }

                }
                else
                    if (factory != null && hits[i].collider.tag.Equals(FactoryTag))
                    {
                        factory.OpenMenu();
                        break;
                    }

            }
		}
	}
	
	/// <summary>
	/// Removes the selection.
	/// </summary>
	private void RemoveSelection(){
		if(TileSelected != null){
			TileSelected.SetActive(false);
		}
		
		if(factory != null){
            factory.CloseMenu();

		}

    }
	
	/// <summary>
	/// Finds the tag in children.
	/// </summary>
	/// <returns>The tag in children.</returns>
	/// <param name="parent">Parent.</param>
	/// <param name="tag">Tag.</param>
	private GameObject FindTagInChildren(GameObject parent, string tag){
		
		Transform p = parent.transform;
		
		// Goes through the direct children.
		foreach(Transform t in p)
        {
            if (t.tag.Equals(tag))
            {
				return t.gameObject;
			}
		}

        return null;
    }
}

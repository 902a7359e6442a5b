using UnityEngine;


/// <summary>
/// Base for windows that show one child view at a time, chosen by index into views.
/// </summary>
public class GenericViewController : MonoBehaviour{
    public GenericViews[] views;
    public int curreViewID;
    public int defaultViewID;

    /*
     * contextual
     */
    protected virtual GenericViews GetView(int value) {return views[value];}

    /// <summary>
    /// Opens the view at value and closes every other view that is active.
    /// </summary>
    private void ToggleVisability(int value)
    {
        // casts views length to size to preform faster loop
        var size = views.Length;

        for (int i = 0; i<size; i++)
        {
            //local param
            GenericViews view = views[i];

            // Stops at the first null entry, so views after a null slot are neither opened nor
            // closed.
            if (view == null) {
                return;
            }

            // toggle the proper menu on and off
            if (i == value)
            {
                if (view.standardViewPrefab != null) { view.standardViewPrefab.SetActive(true); }
                view.Open();

            } else if (view.gameObject.activeSelf)
            {
                
                view.Close();
            }

        }
    }

    public virtual GenericViews Open(int value) {
        // An index outside views returns null and leaves curreViewID and visibility unchanged.
        if (value <0 || value >= views.Length) {
            return null;
        }
        curreViewID = value;

        // toggle visiblity of all menus 
        ToggleVisability(curreViewID);
        return GetView(curreViewID);
    }

    protected virtual void Start() {}
	protected virtual void ToBackButtonPressed() {}


    /// <summary>
    /// Views come from children in hierarchy order, so each view's index is its position among the
    /// child views.
    /// </summary>
    protected virtual void Awake()
    {
        // pull all the views from the game object children
        views = gameObject.GetComponentsInChildren<GenericViews>();
    }

}

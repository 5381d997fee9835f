using UnityEngine;

/// <summary>
/// Shown when the player has gone up a level: the old and the new level. A click closes it and goes on to the main screen.
/// </summary>
public class PlayerLevelupScreen : MonoBehaviour
{
    // old_level: RootScript hands GameController.FirstNewPlayerLevel, the first level reached, one above the old level.
    public void Show(int old_level)
    {
        gameObject.SetActive(true);
        int new_level = PNet.pNet.Instance.GetLocalPlayer().GetPlayerLevel();
        SetLabel("OldLevel", old_level - 1);
        SetLabel("NewLevel", new_level);
        UIEventListener.Get(gameObject).onClick = OnCloseClick;
    }

    private void SetLabel(string path, int level)
    {
        Transform label = transform.FindChild(path);
        if (label != null && label.GetComponent<TotemUILabel>() != null)
        {
            label.GetComponent<TotemUILabel>().SetText(new TotemString(level.ToString(), Color.white));
        }
    }

    void OnCloseClick(GameObject go)
    {
        gameObject.SetActive(false);
        RootScript.Instance.MainScreenShow();
    }
}

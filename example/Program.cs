/*
 * Builds the Menu scene in code for the console player. Main registers Menu under its name and
 * runs it. Menu puts the Jsonstring, SaveJson and Admobinter components on one root, adds a grid
 * holding one cell and a hidden exit panel, and wires named buttons to their methods.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Program
{
    public static void Main()
    {
        // LoadScene finds scenes by this name, so the entry must exist before Run is called.
        SceneManager.scenes["Menu"] = Menu;
        PlayerLoop.Run("Menu");
    }

    public static void Menu()
    {
        var root = new GameObject("Menu");
        root.AddComponent<AudioSource>();
        var menu = root.AddComponent<Jsonstring>();
        root.AddComponent<SaveJson>();
        var ads = root.AddComponent<Admobinter>();
        menu.mainContainer = Child(root, "Container");
        var cell = Child(Child(menu.mainContainer, "Grid"), "0");
        // Disabled, so typing "0" clicks nothing, because the player skips buttons whose enabled
        // is false.
        cell.AddComponent<Button>().enabled = false;
        cell.transform.localPosition = new Vector3(-460, 0, 0);
        Child(cell, "Background");
        Child(cell, "Label").AddComponent<Text>();
        Child(cell, "Icon").AddComponent<Image>();
        menu.exitpanel = Child(root, "ExitPanel");
        // Hidden, so Yes and No cannot be clicked by name until something activates the panel.
        menu.exitpanel.SetActive(false);
        Button(menu.exitpanel, "Yes", menu.YesBtn);
        Button(menu.exitpanel, "No", menu.NoBtn);
        Button(root, "Exit", menu.Exitbtn);
        Button(root, "Start", menu.Btnclk);
        Button(root, "Privacy", menu.BtnClick);
        Button(root, "Ad", ads.AdmobClick);
    }

    static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    /// <summary>
    /// Typing this name at the console finds the object and invokes every listener, here just the
    /// given method.
    /// </summary>
    static void Button(GameObject parent, string name, Action click)
    {
        Child(parent, name).AddComponent<Button>().onClick.AddListener(click);
    }
}

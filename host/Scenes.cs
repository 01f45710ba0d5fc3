using UnityEngine;

/// <summary>Registers each scene the code loads by name, and the prefabs the code and the data load by path.</summary>
public static class Scenes
{
    public static void RegisterAll()
    {
        Prefabs.Register();
        Engine.RegisterScene("MainMenu2D", MainMenu2D.Build);
        OfficeItems.Register();
        MainLevel2D.Register();
        StartMenu.Register();
    }
}

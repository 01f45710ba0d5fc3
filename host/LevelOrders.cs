using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level's orders: the OrderManager object (tag OrderManager) with every character a level may call
/// with, its OrderDisplayManager with three CharacterSlotPairs (the caller's portrait and hole on the
/// left, the recipient's hole and portrait on the right), and the DotSpawner with the call dot prefab.
/// </summary>
public static class LevelOrders
{
    public static OrderDisplayManager Build(out DotSpawner dotSpawner)
    {
        GameObject root = Make.Root("OrderManager", 0f, 0f, "OrderManager");
        List<CharacterSlotPair> pairs = new List<CharacterSlotPair>();
        for (int i = 1; i <= 3; i++)
        {
            GameObject row = Make.Child(root, "SlotPair" + i, 0f, 4.5f - 2f * i);
            pairs.Add(Make.Add<CharacterSlotPair>(row, p =>
            {
                p.leftCharacterImg = Portrait(row, "CallerPortrait" + i, -8f);
                p.initialHole = LevelBoard.Hole(row, "CallerHole" + i, -6.5f, 0f);
                p.endHole = LevelBoard.Hole(row, "RecipientHole" + i, 6.5f, 0f);
                p.rightCharacterImg = Portrait(row, "RecipientPortrait" + i, 8f);
            }));
        }
        DotSpawner spawner = dotSpawner = Make.Add<DotSpawner>(root, d => d.callDotPrefab = CallDot());
        Make.Add<OrderManager>(root, o =>
        {
            o.dotSpawner = spawner;
            o.charactersInLevel = Names.Characters.Where(c => c != CharacterEnum.NULL).ToArray();
        });
        return Make.Add<OrderDisplayManager>(root, d => d.characterSlotPairs = pairs);
    }

    /// <summary>A portrait slot, hidden until a call shows a character in it.</summary>
    static Image Portrait(GameObject row, string name, float x)
    {
        Image img = Make.Image(row, name, x, 0f, 1.2f, 1.2f, Color.white);
        img.gameObject.SetActive(false);
        return img;
    }

    /// <summary>The call dot, in front of the board, with the particle that circles it per distortion.</summary>
    static GameObject CallDot()
    {
        return Engine.BuildAsset(() =>
        {
            GameObject particle = new GameObject("DistortionParticle");
            Make.Add<SpriteRenderer>(particle, s => s.sprite = Make.Sprite("DistortionParticle"));
            GameObject dot = new GameObject("CallDot");
            dot.transform.position = new Vector3(0f, 0f, -2f);
            Make.Add<CallDot>(dot, c =>
            {
                c.dotSpr = Make.Add<SpriteRenderer>(dot, s => s.sprite = Make.Sprite("CallDot"));
                c.distortionParticlePrefab = particle;
            });
            return dot;
        });
    }
}

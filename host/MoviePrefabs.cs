/*
 * Builds the movie prefabs as assets and pairs each with its lookup name for MovieManager's list.
 * Root makes every prefab's sized root carrying its movie component. MelvinNews and LincolnTeaser
 * then wire child images, sprites, animators and a clip into that component's fields, while
 * BScene_2_1 stays a bare root.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The movie prefabs MovieManager's list holds (news, teaser, puzzle scene); a MoviePrefabEvent names
/// one, and its dialogue events come from the movie data.
/// </summary>
public static class MoviePrefabs
{
    public static MovieManager.PrefabStringPair[] All()
    {
        return new[]
        {
            Pair("MelvinNews", MelvinNews),
            Pair("LincolnTeaser", LincolnTeaser),
            Pair("BScene_2_1", () => Root<MoviePrefab_BScene_2_1>("BScene_2_1").gameObject),
        };
    }

    static MovieManager.PrefabStringPair Pair(string name, Func<GameObject> build)
    {
        // The builder runs inside Engine.BuildAsset, so the pair holds what that call returns, not
        // a live scene object.
        return new MovieManager.PrefabStringPair { name = name, prefab = Engine.BuildAsset(build) };
    }

    static T Root<T>(string name) where T : MoviePrefabBase
    {
        GameObject root = new GameObject(name);
        // At 12 by 7, the root matches the TV layer and the teaser picture, which both fill it
        // exactly.
        root.AddComponent<RectTransform>().sizeDelta = new Vector2(12f, 7f);
        return root.AddComponent<T>();
    }

    /// <summary>The TV news: newscaster with her mouth, the "breaking" banner, the picture-in-picture and the caption.</summary>
    static GameObject MelvinNews()
    {
        MoviePrefab_MelvinNews news = Root<MoviePrefab_MelvinNews>("MelvinNews");
        GameObject tv = Make.UI(news.gameObject, "TVObjs", 0f, 0f, 12f, 7f);
        Image newscaster = Make.Image(tv, "Newscaster", -2f, 0f, 4f, 5f, Color.white, "Newscaster");
        Image mouth = Make.Image(newscaster.gameObject, "Mouth", 0f, 1f, 1f, 0.5f, Color.white, "NewscasterMouth");
        // Every TV piece below is parented to this layer, so the component can act on them
        // together.
        news.tvObjsParent = tv;
        news.breakingObj = Make.Image(tv, "Breaking", 0f, -2f, 10f, 1f, Color.white, "BreakingNews").gameObject;
        // The picture-in-picture gets no sprite here; the six sprites after it are only stored on
        // the component, not shown.
        news.pip = Make.Image(tv, "PiP", 3f, 1f, 4f, 3f, Color.white);
        news.pipNews = Make.Sprite("PipNews");
        news.pipRocket1 = Make.Sprite("PipRocket1");
        news.pipRocket2 = Make.Sprite("PipRocket2");
        news.pipKnock1 = Make.Sprite("PipKnock1");
        news.pipKnock2 = Make.Sprite("PipKnock2");
        news.pipShrug = Make.Sprite("PipShrug");
        news.textBox = Make.Add<RALNONOTextBox>(Make.TmpUI(tv, "NewsText", 0f, -3f, 11f, 1f).gameObject);
        news.mouthAnim = Make.Add<Animator>(mouth.gameObject);
        news.newscasterAnim = Make.Add<Animator>(newscaster.gameObject);
        news.metalHit = Make.Clip("MetalHit", 0.3f);
        return news.gameObject;
    }

    /// <summary>The teaser: one picture (its lights, phone and logo run by its Animator).</summary>
    static GameObject LincolnTeaser()
    {
        MoviePrefab_LincolnTeaser teaser = Root<MoviePrefab_LincolnTeaser>("LincolnTeaser");
        teaser.timeBeforeLightsOn = 1f;
        teaser.timeBeforeRingingStarts = 1f;
        Image picture = Make.Image(teaser.gameObject, "TeaserPicture", 0f, 0f, 12f, 7f, Color.white, "LincolnTeaser");
        // The Animator goes on the picture rather than the root, so it drives that child.
        Make.Add<Animator>(picture.gameObject);
        return teaser.gameObject;
    }
}

/*
 * Builds one scene that holds each effect script, then advances the engine and checks what the
 * scripts did to transforms, particle systems, the Spine animation, the log and the object tree.
 * Engine.Build creates the objects, and Engine.Frame and Engine.Run advance them. The checks come
 * in three stages: after one frame, after one more second, and after another second and a half.
 * Debug.logWriter is static, so the test sets it first and clears it at the end.
 */
using System.IO;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EffectsTests
{
    /// <summary>
    /// Creates a named object and parents it with its local values kept (worldPositionStays false).
    /// It then places the object at x on the local x axis and returns the added component. A null
    /// parent leaves the object at the root.
    /// </summary>
    static T Make<T>(string name, Transform parent = null, float x = 0) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, 0, 0);
        return go.AddComponent<T>();
    }

    [Fact]
    public void EffectComponentsDoTheirFrameWorkUnderTheEngine()
    {
        Engine.Reset();
        StringWriter log = new StringWriter();
        Debug.logWriter = log;
        int cometFrames = 0, cometsGone = 0;
        // These counters let the checks see how many frames a comet reported itself active and how
        // many comets were disabled.
        Comet.OnCometActive = () => cometFrames++;
        Comet.OnCometDisabled = () => cometsGone++;
        GameObject holder = null, keeper = null, spark = null, poof = null, comet = null, horizontal = null, vertical = null;
        Transform turner = null, flashes = null, layer = null, scroll = null, camera = null, spawner = null;
        GridLayoutGroup grid = null;
        SkeletonAnimation alien = null;
        Engine.Build(() =>
        {
            holder = Make<CFX_AutodestructWhenNoChildren>("holder").gameObject;
            spark = Make<ParticleSystem>("spark", holder.transform).gameObject;
            spark.AddComponent<CFX_AutoDestructShuriken>();
            keeper = Make<ParticleSystem>("keeper").gameObject;
            keeper.AddComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = true;
            poof = Make<ParticleSystem>("poof").gameObject;
            poof.AddComponent<CFX_ShurikenThreadFix>();
            turner = Make<CFX_AutoRotate>("turner").transform;
            turner.GetComponent<CFX_AutoRotate>().rotation = new Vector3(0, 0, 90);
            camera = Make<CFX_Demo_RotateCamera>("camera", null, 10).transform;
            camera.GetComponent<CFX_Demo_RotateCamera>().rotationCenter = Make<CFX_InspectorHelp>("centre").transform;
            // The comet starts 20 units left of the origin and moves along +x, so it reaches the
            // trigger sensor at the origin. The second-stage checks expect the 'Comet is passing'
            // log line and more than 20 active frames by then.
            comet = Make<Collider2D>("comet", null, -20).gameObject;
            comet.tag = "Comet";
            comet.AddComponent<Comet>();
            comet.AddComponent<CFX_Demo_Translate>().rotation = Vector3.zero;
            comet.GetComponent<CFX_Demo_Translate>().axis = Vector3.right;
            Make<CometSensor>("sensor").gameObject.AddComponent<Collider2D>().isTrigger = true;
            TestComet test = Make<TestComet>("test");
            horizontal = test.horizontalComet = Make<ParticleSystem>("horizontal").gameObject;
            vertical = test.verticalComet = Make<ParticleSystem>("vertical").gameObject;
            flashes = Make<FlashRotate>("flashes").transform;
            flashes.GetComponent<FlashRotate>().speed = 10;
            Make<TestPurchase>("flash-1", flashes);
            Make<Image>("flash-2", flashes);
            Parallax parallax = Make<Parallax>("parallax");
            parallax.speed = 0.5f;
            scroll = (parallax.scrollPanel = new GameObject("scroll")).transform;
            layer = Make<SortingLayerExposed>("layer", parallax.transform).transform;
            // With 3 columns and 2 rows over the 300 by 100 rect set next, the cells are expected
            // to become 100 by 50 (300/3 and 100/2).
            DinamicGrid cells = Make<DinamicGrid>("grid");
            (cells.col, cells.row, grid) = (3, 2, cells.GetComponent<GridLayoutGroup>());
            ((RectTransform)grid.transform).sizeDelta = new Vector2(300, 100);
            GameObject prefab = GameObject.CreatePrefab("prefab");
            prefab.transform.localPosition = new Vector3(5, 5, 0);
            spawner = Make<InstantiatePrefab>("spawner").transform;
            spawner.GetComponent<InstantiatePrefab>().prefab = prefab;
            alien = Make<SkeletonAnimation>("alien");
            alien.gameObject.AddComponent<SpineLoopPlayer>().LoopAnimation = "idle";
        });
        // Before any frame the thread-fix particle system has not started; after one frame it is
        // playing.
        Assert.False(poof.GetComponent<ParticleSystem>().IsAlive());
        Engine.Frame();
        Assert.True(poof.GetComponent<ParticleSystem>().isPlaying);
        // At speed 10 the two children turn in opposite directions, +10 and -10. The second reads
        // back as 350 because Euler angles are kept in 0..360.
        Assert.Equal(10f, flashes.GetChild(0).localEulerAngles.z, 3);
        Assert.Equal(350f, flashes.GetChild(1).localEulerAngles.z, 3);
        Assert.Equal(("prefab(Clone)", new Vector3(5, 5, 0)), (spawner.GetChild(0).name, spawner.GetChild(0).localPosition));
        Assert.Equal(("idle", true), (alien.AnimationState.GetCurrent(2).animationName, alien.AnimationState.GetCurrent(2).loop));

        Engine.Run(1f);
        Assert.Equal(new Vector2(100, 50), grid.cellSize);
        // The expected 93 degrees is the 90 per second set on the turner over this second, plus
        // the few degrees from the frame already run.
        Assert.Equal(93f, turner.localEulerAngles.z, 1);
        // The camera orbits the centre at its starting radius of 10, so its distance stays 10
        // while its x follows the cosine of the angle turned, about 31 degrees by now.
        Assert.Equal(10f, Vector3.Distance(camera.position, Vector3.zero), 3);
        Assert.Equal(10f * System.MathF.Cos(31f * Mathf.Deg2Rad), camera.position.x, 1);
        Assert.Equal(Vector3.zero, spawner.GetChild(0).localPosition);
        Assert.Contains("Comet is passing", log.ToString());
        Assert.True(cometFrames > 20);

        Engine.Run(1.5f);
        // The spark has destroyed itself, and its holder, whose only child it was, is gone with
        // it; the comet is gone too. These objects compare equal to null once destroyed, while the
        // keeper, set to OnlyDeactivate, still exists but is inactive.
        Assert.True(holder == null && spark == null && comet == null);
        Assert.True(keeper != null && !keeper.activeSelf);
        Assert.Equal(1, cometsGone);
        Assert.False(horizontal.GetComponent<ParticleSystem>().IsAlive());
        // Input.PressKey marks the key as down until Input.EndFrame clears it, so the press counts
        // for the next frame only. H starts the horizontal comet and not the vertical one.
        Input.PressKey(KeyCode.H);
        Engine.Frame();
        Assert.True(horizontal.GetComponent<ParticleSystem>().IsAlive());
        Assert.False(vertical.GetComponent<ParticleSystem>().IsAlive());
        // Parallax at speed 0.5 moves the layer by half the scroll panel's movement: moving the
        // panel 10 up gives the layer 5.
        scroll.position = new Vector3(0, 10, 0);
        Engine.Frame();
        Assert.Equal(5f, layer.localPosition.y, 3);
        // Engine.Exceptions must be empty, meaning no script failed in any frame of the run.
        Assert.Empty(Engine.Exceptions);
        Debug.logWriter = null;
    }
}

// The example host's scenes: it builds each one from the table below, which holds what
// shared/scenes.md lists, as the engine would load it from a scene file.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using AppAdvisory.SharingSystem;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    // Each scene's script, on an object named after it, and the objects that it finds, as
    // "parent/name:Component,Component"; "AudioSource!" plays from the start, "-name" starts hidden.
    private static readonly Dictionary<string, (Type script, string[] objects)> table = new()
    {
        ["main_menu"] = (typeof(MainMenu), ["MainMenu:AudioSource!", "txt_subtitle:Text", "txt_btn_start:Text", "txt_btn_send_clue:Text", "txt_follow_us:Text"]),
        ["play_menu"] = (typeof(PlayMenu), []),
        ["options"] = (typeof(Options), ["txt_translation_thanks:Text", "txt_app_version:Text", "txt_delete_agent:Text", "txt_restore_tutorial:Text",
            "txt_language:Text", "txt_sounds:Text", "btn_delete_agent:Button", "btn_restore_tutorial:Button", "-easterEgg:Image"]),
        ["profile"] = (typeof(Profile), []),
        ["connection"] = (typeof(Connection), ["Canvas:AudioSource!", "txt_message:Text", "btn_continue:Button", "btn_continue/txt_btn_continue:Text"]),
        ["fax"] = (typeof(Fax), ["Fax:AudioSource!", "txt_fax:Text", "btn_skip:Button", "btn_skip/txt_btn_skip:Text", "btn_no", "btn_no/txt_btn_no:Text",
            "btn_continue", "btn_continue/txt_btn_continue:Text"]),
        ["interlude"] = (typeof(Interlude), ["obj_plane:Image,Animator,AnimationStop,AudioSource,AudioSource,PlaneAnimation", "obj_title",
            "obj_subtitle", "obj_subtitle/Text Subtitle:Text"]),
        ["mission_data"] = (typeof(MissionData), ["txt_message:Text", "txt_scene_title:Text", "btn_suspects_data", "btn_suspects_data/Text:Text",
            "txt_btn_quit:Text", "Sounds:AudioSource"]),
        ["end_game"] = (typeof(EndGame), ["Sounds:AudioSource,AudioSource", "image_end:Image", "txt_day:Text", "txt_time:Text", "txt_message:Text",
            "btn_continue:Button", "btn_continue/txt_btn_continue:Text", "VSSHARE:VSSHARE,AudioSource"]),
    };

    // The inspector's scene names.
    private static readonly Dictionary<string, string> sceneNames = new()
    {
        ["OptionsSceneName"] = "options", ["PlayMenuSceneName"] = "play_menu", ["SendCluesSceneName"] = "send_clues",
        ["ConnectionSceneName"] = "connection", ["MainMenuSceneName"] = "main_menu", ["ProfileSceneName"] = "profile",
    };

    private static readonly Type[] components = [typeof(Text), typeof(Button), typeof(Image), typeof(AudioSource), typeof(Animator),
        typeof(AnimationStop), typeof(VSSHARE), typeof(PlaneAnimation)];

    public static void Build(string scene)
    {
        Console.WriteLine("== scene " + scene);
        if (!table.TryGetValue(scene, out var entry))
        {
            Console.WriteLine("   (no script in src/: the scene loads empty)");
            return;
        }
        var holder = new GameObject(entry.script.Name);
        foreach (string item in entry.objects)
        {
            string[] parts = item.TrimStart('-').Split(':');
            string[] path = parts[0].Split('/');
            GameObject o = Get(path[^1], path.Length > 1 ? Get(path[0], null).transform : null);
            o.SetActive(!item.StartsWith('-'));
            foreach (string kind in parts.Skip(1).SelectMany(p => p.Split(',')))
                if (o.AddComponent(components.First(t => t.Name == kind.TrimEnd('!'))) is AudioSource music && kind.EndsWith('!'))
                    music.Play();
        }
        Fill(holder.AddComponent(entry.script), null);
    }

    /// <summary>Fills the inspector fields: a scene name; an object, or a component on an object,
    /// named after the field; a behaviour of another script is a prefab asset built the same way.</summary>
    private static void Fill(Component owner, Transform parent)
    {
        foreach (FieldInfo field in owner.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
        {
            Type type = field.FieldType;
            if (sceneNames.TryGetValue(field.Name, out string name))
                field.SetValue(owner, name);
            else if (type == typeof(GameObject))
                field.SetValue(owner, Get(field.Name, parent));
            else if (typeof(MonoBehaviour).IsAssignableFrom(type))
            {
                var prefab = new GameObject(type.Name);
                Component script = prefab.AddComponent(type);
                Fill(script, prefab.transform);
                prefab.MakeAsset();
                field.SetValue(owner, script);
            }
            else if (typeof(Component).IsAssignableFrom(type))
            {
                GameObject o = Get(field.Name, parent);
                field.SetValue(owner, o.GetComponent(type) ?? o.AddComponent(type));
            }
        }
    }

    /// <summary>The scene's object of that name, or a new one (always new under a parent).</summary>
    private static GameObject Get(string name, Transform parent)
    {
        GameObject o = parent == null ? Engine.Objects.FirstOrDefault(g => g.name == name) : null;
        if (o == null)
        {
            o = new GameObject(name);
            o.transform.SetParent(parent);
        }
        return o;
    }

    /// <summary>Calls the method on the first active behaviour of the scene that has it, as a
    /// button's click does.</summary>
    public static bool Press(string method)
    {
        MonoBehaviour target = Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<MonoBehaviour>())
            .FirstOrDefault(b => b.enabled && b.GetType().GetMethod(method) != null);
        target?.GetType().GetMethod(method).Invoke(target, null);
        return target != null;
    }

    /// <summary>The screen: every active object with its texts, buttons, images and sounds.</summary>
    public static void Show()
    {
        foreach (GameObject o in Engine.Objects.Where(o => o.activeInHierarchy))
        {
            var parts = new List<string> { o.name };
            foreach (Component c in o.GetComponents<Component>())
                switch (c)
                {
                    case Text t: parts.Add("\"" + t.text.Replace("\n", "\n    ") + "\""); break;
                    case Button b: parts.Add(b.interactable && b.enabled ? "[button on]" : "[button off]"); break;
                    case Image i: parts.Add("[image " + (i.sprite?.name ?? "default") + "]"); break;
                    case AudioSource a when a.isPlaying: parts.Add("[sound playing]"); break;
                }
            Console.WriteLine("  " + string.Join(" ", parts));
        }
    }
}

/// <summary>The plane's animation clip, as the engine would play it: 6 s in "Base Layer.plane",
/// with its events on AnimationStop.</summary>
public class PlaneAnimation : MonoBehaviour
{
    private void Start()
    {
        GetComponent<Animator>().state = "Base Layer.plane";
        GetComponent<AnimationStop>().PlaySound();
        Invoke(nameof(End), 6f);
    }

    private void End()
    {
        GetComponent<Animator>().state = string.Empty;
        GetComponent<AnimationStop>().StopSound();
        GetComponent<AnimationStop>().PlayFinalSound();
        GetComponent<AnimationStop>().Stop();
    }
}

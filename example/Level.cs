using System.Reflection;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Does the editor's part for one level: builds in code the objects a scene holds and joins the
/// components from src/ as the scene would. Art and sound are blank placeholders.
/// </summary>
public static class Level
{
    public const int BlocksLayer = 6;
    public const int LaserBlocksLayer = 7;
    public const int PlayerLayer = 8;

    // An empty scene with the game's user layers named.
    public static void New(int buildIndex = 0)
    {
        EngineHost.NewScene(buildIndex);
        EngineHost.NameLayer(BlocksLayer, "Blocks");
        EngineHost.NameLayer(LaserBlocksLayer, "LaserBlocks");
        EngineHost.NameLayer(PlayerLayer, "Player");
    }

    public static Camera MainCamera(Vector3 position, Vector3 lookAt)
    {
        GameObject go = new GameObject("Main Camera", typeof(Camera));
        go.tag = "MainCamera";
        go.transform.position = position;
        go.transform.rotation = Quaternion.LookRotation(lookAt - position);
        Placeholders(go.AddComponent<CursorController>());
        return go.GetComponent<Camera>();
    }

    public static PauseMenu Pause()
    {
        GameObject go = new GameObject("Pause Menu");
        go.tag = "PauseMenu";
        return Placeholders(go.AddComponent<PauseMenu>());
    }

    public static GameObject Ground()
    {
        GameObject go = new GameObject("Ground");
        go.transform.position = new Vector3(0, -0.5f, 0);
        go.AddComponent<BoxCollider>().size = new Vector3(30, 1, 30);
        return go;
    }

    // The player's pivot is at its feet; its box is 1 x 2 x 1.
    public static PlayerController Player(Vector3 position, Camera cam)
    {
        GameObject go = new GameObject("Player", typeof(Animator), typeof(NavMeshAgent));
        go.tag = "Player";
        go.layer = PlayerLayer;
        go.transform.position = position;
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.center = new Vector3(0, 1, 0);
        box.size = new Vector3(1, 2, 1);
        PlayerController player = go.AddComponent<PlayerController>();
        player.cam = cam;
        player.agent = go.GetComponent<NavMeshAgent>();
        player.hitPrefab = new GameObject("Click Marker");
        player.rotationSpeed = 10;
        return Placeholders(player);
    }

    // A 1 x 1 x 1 block with a solid box to click and a trigger on top that the player stands in.
    public static GameObject Block(string name, Vector3 position, int layer)
    {
        GameObject go = new GameObject(name, typeof(MeshRenderer), typeof(BoxCollider));
        go.layer = layer;
        go.transform.position = position;
        BoxCollider top = go.AddComponent<BoxCollider>();
        top.isTrigger = true;
        top.center = new Vector3(0, 0.5f, 0);
        top.size = new Vector3(0.9f, 1, 0.9f);
        return go;
    }

    // A 2 x 2 x 2 trigger with T on it, clear of the ground.
    public static T Trigger<T>(Vector3 position) where T : MonoBehaviour
    {
        GameObject go = new GameObject(typeof(T).Name);
        go.transform.position = position;
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(2, 2, 2);
        return Placeholders(go.AddComponent<T>());
    }

    /// <summary>
    /// Gives every reference field that the scene left empty a blank placeholder named after the
    /// field: a hidden object for a GameObject, a new object holding the component for a
    /// component, and an empty asset for a clip, mixer group, snapshot or texture; arrays get
    /// three.
    /// </summary>
    public static T Placeholders<T>(T component) where T : Component
    {
        foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            if (field.GetValue(component) != null)
            {
                continue;
            }
            System.Type type = field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType;
            if (!typeof(Object).IsAssignableFrom(type))
            {
                continue;
            }
            if (field.FieldType.IsArray)
            {
                System.Array items = System.Array.CreateInstance(type, 3);
                for (int i = 0; i < items.Length; i++)
                {
                    items.SetValue(Placeholder(type, field.Name + i), i);
                }
                field.SetValue(component, items);
            }
            else
            {
                field.SetValue(component, Placeholder(type, field.Name));
            }
        }
        return component;
    }

    static Object Placeholder(System.Type type, string name)
    {
        if (type == typeof(GameObject))
        {
            GameObject hidden = new GameObject(name);
            hidden.SetActive(false);
            return hidden;
        }
        if (typeof(Component).IsAssignableFrom(type))
        {
            GameObject holder = new GameObject(name);
            return type == typeof(Transform) ? holder.transform : holder.AddComponent(type);
        }
        Object asset = type == typeof(Texture2D) ? new Texture2D(1, 1) : (Object)System.Activator.CreateInstance(type);
        asset.name = name;
        return asset;
    }
}

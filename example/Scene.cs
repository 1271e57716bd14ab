/*
 * Creates everything a run needs in two loads. System prefabs and sound clips are registered as
 * Resources and a frame runs so SystemGenerator can start the systems. The UI objects are then
 * created and one more frame runs. Every component passes through Setup in a fixed order: Before
 * applies the Values table and per-type wiring, the generic fill gives each still-empty serialized
 * field a blank object, After adds wiring that needs those filled fields, and LoadData overwrites
 * fields from data/<Type>.json. The shared, prefabs and json dictionaries cache objects and file
 * text across the whole build.
 */
#pragma warning disable SYSLIB0050
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Builds what Unity would load: the system prefabs under Resources "Systems", the sound clips and the
/// scene. Unassigned serialized fields are filled the way a scene holds them (Fill); what must be
/// shared, sized or set is in the tables below (Before/After).
/// </summary>
public partial class Host
{
    /// <summary>
    /// Each of these becomes a prefab registered under "Systems" in Resources, not a scene object.
    /// </summary>
    static readonly Type[] Systems = { typeof(DatabaseSystem), typeof(GameSystem), typeof(HelperSystem), typeof(NetworkSystem),
        typeof(ProfileSystem), typeof(ResourceSystem), typeof(SoundSystem), typeof(ThirdPartySystem), typeof(UISystem), typeof(VisualSystem) };

    /// <summary>
    /// Created under the invoker's panelRoot; only PanelIntro starts active.
    /// </summary>
    static readonly Type[] Panels = { typeof(PanelIntro), typeof(PanelWhatNew), typeof(PanelMain), typeof(PanelAdventure),
        typeof(PanelInstance), typeof(PanelAlchemy), typeof(PanelChest), typeof(PanelEquipment), typeof(PanelInventory),
        typeof(PanelShop), typeof(PanelSkills), typeof(PanelForgottenTower) };

    /// <summary>
    /// Created inactive under the invoker's popupRoot.
    /// </summary>
    static readonly Type[] Popups = { typeof(PopupCombat), typeof(PopupCombatResult), typeof(PopupAds), typeof(PopupRate),
        typeof(PopupQuit), typeof(PopupTutorial), typeof(PopupDialog), typeof(PopupLoading), typeof(PopupFreeGems),
        typeof(PopupSellAll), typeof(PopupChestInfo), typeof(PopupConfigFiltering), typeof(PopupInventoryItemInfo),
        typeof(PopupEquipmentItemInfo), typeof(PopupHeroInformation), typeof(PopupCombatLeaderboard) };

    /// <summary>
    /// Looked up by exact runtime type, so a subclass of a listed panel gets no tabs. Each tab is
    /// created inactive as a child and assigned to the panel's "tabs" array.
    /// </summary>
    static readonly Dictionary<Type, Type[]> Tabs = new Dictionary<Type, Type[]>
    {
        [typeof(PanelAdventure)] = new[] { typeof(UITabSelectMap), typeof(UITabSelectMonster) },
        [typeof(PanelInstance)] = new[] { typeof(UITabInstanceNormal) },
        [typeof(PanelAlchemy)] = new[] { typeof(UITabAlchemyForgeItem) },
        [typeof(PanelInventory)] = new[] { typeof(UIInventoryTabItem), typeof(UIInventoryTabMisc) },
        [typeof(PanelShop)] = new[] { typeof(UITabGoods), typeof(UITabGems), typeof(UITabDiscount) },
        [typeof(PanelForgottenTower)] = new[] { typeof(TabForgottenTowerLogin), typeof(TabForgottenTowerLeaderboard), typeof(TabForgottenTowerMMRBattle) },
    };

    /// <summary>
    /// Each name becomes a one-second AudioClip registered under "Sounds", the path SoundSystem is
    /// given through Values.
    /// </summary>
    static readonly string[] Sounds = { "bg_main", "bg_combat", "bg_win", "bg_lose", "sfx_miss", "sfx_critical", "sfx_hero_attack", "sfx_monster_attack" };

    // Inspector values of the scene and the prefabs.
    static readonly (Type type, string field, object value)[] Values =
    {
        (typeof(SystemGenerator), "startSystemAtStartup", true),
        (typeof(SoundSystem), "dictionaryPath", "Sounds"),
        (typeof(HelperLog), "activeLog", true),
        (typeof(HelperLogPicker), "doubleClickTime", 0.5f),
        (typeof(UITabSelectMonster), "minTime", 1),
        (typeof(UITabSelectMonster), "maxTime", 6),
        (typeof(PopupCombat), "key_attack", "attack"),
        (typeof(PopupCombat), "key_hit", "hit"),
        (typeof(PopupCombat), "key_evade", "evade"),
        (typeof(PopupCombat), "sfx_misses", new[] { "sfx_miss" }),
        (typeof(PopupCombat), "sfx_criticals", new[] { "sfx_critical" }),
        (typeof(PopupCombatResult), "adsTimeCooldown", 60f),
        (typeof(PopupAds), "secCd", 5),
        (typeof(PopupAds), "secDismiss", 3),
        (typeof(PopupRate), "minSessionTime", 120),
        (typeof(PopupRate), "addedTime", 120),
        (typeof(PopupLoading), "m_updateTime", 0.3f),
        (typeof(TabForgottenTowerMMRBattle), "refreshTime", 30f),
    };

    /// <summary>
    /// A component reused for every field of exactly its type; Before registers ShareContent here.
    /// </summary>
    readonly Dictionary<Type, Component> shared = new Dictionary<Type, Component>();
    /// <summary>
    /// One asset object per component type, created once by Prefab.
    /// </summary>
    readonly Dictionary<Type, GameObject> prefabs = new Dictionary<Type, GameObject>();
    /// <summary>
    /// File text per type name; a missing file is cached as null, so the disk is checked only once
    /// per type.
    /// </summary>
    readonly Dictionary<string, string> json = new Dictionary<string, string>();
    /// <summary>
    /// Nesting depth of Setup calls. Filling a field can create a component whose own fields create
    /// more, so filling stops below depth 12.
    /// </summary>
    int depth;

    /// <summary>
    /// Loads the systems' part first and runs a frame so SystemGenerator starts them (as a boot scene
    /// would), then the UI scene, then one frame. Returns what the build printed (errors).
    /// </summary>
    public string Build()
    {
        // Fails before any object is created, so a bad data path leaves no half-built scene.
        if (!Directory.Exists(dataDir)) throw new DirectoryNotFoundException("no data directory: " + dataDir);
        Engine.BeginLoad();
        foreach (var t in Systems) Resources.Register("Systems", Prefab(t));
        foreach (var s in Sounds) Resources.Register("Sounds", new AudioClip(s, 1f));
        // Created after the system prefabs are registered, so the frame below can find them under
        // Resources.
        Comp<SystemGenerator>("SystemGenerator", null);
        Comp<EventSystem>("EventSystem", null);
        Engine.EndLoad();
        // This frame lets SystemGenerator start the systems before any UI object exists.
        Engine.Frame();

        Engine.BeginLoad();
        Comp<ShareContent>("ShareContent", null);
        var invoker = Comp<UIInvoker>("UIInvoker", null);
        // panelRoot is read after the invoker's Setup has filled it, so it is either a blank child
        // or a loaded value.
        foreach (var t in Panels) Comp(t, t.Name, (Transform)Get(invoker, "panelRoot"), t == typeof(PanelIntro));
        foreach (var t in Popups) Comp(t, t.Name, (Transform)Get(invoker, "popupRoot"), false);
        Comp<HoverTextFactory>("HoverTextFactory", null);
        Comp<BaseVisualDictionary>("VisualEffects", null);
        Engine.EndLoad();
        Engine.Frame();
        // Returns only what the two frames and the loads printed, mostly engine errors.
        return Flush();
    }

    static GameObject Obj(string name, Transform parent, bool active = true)
    {
        var go = new GameObject(name);
        // Parents with worldPositionStays false, then deactivates, so an inactive object is
        // already in place when hidden.
        if (parent != null) go.transform.SetParent(parent, false);
        if (!active) go.SetActive(false);
        return go;
    }

    T Comp<T>(string name, Transform parent, bool active = true) where T : Component => (T)Comp(typeof(T), name, parent, active);

    /// <summary>A new object holding a set-up component of type t.</summary>
    Component Comp(Type t, string name, Transform parent, bool active = true)
    {
        var go = Obj(name, parent, active);
        // A Transform cannot be added with AddComponent, so a request for Transform returns the
        // new object's own transform.
        return Setup(t == typeof(Transform) ? go.transform : go.AddComponent(t));
    }

    /// <summary>An asset object with a set-up component of type t (a prefab: no life cycle).</summary>
    GameObject Prefab(Type t)
    {
        if (prefabs.TryGetValue(t, out var go)) return go;
        // Cached before Setup, so a fill that asks again for this type's prefab gets the same
        // object instead of recursing. Every Factory of one element type also shares this one
        // prefab.
        go = prefabs[t] = new GameObject(t.Name);
        Engine.MarkAsset(go);
        Setup(go.AddComponent(t));
        return go;
    }

    Component Setup(Component c)
    {
        // Order matters. Before sets table values and explicit children first, so the fill skips
        // fields already holding a live object. After runs once blank children exist, and LoadData
        // runs last, so JSON wins over both.
        depth++;
        Before(c);
        // A [Header] group that starts with a GameObject holds the group's other blank children.
        var group = c.gameObject;
        // Components from the engine's own assembly are not filled, and nothing is filled once
        // depth reaches 12.
        if (depth < 12 && c.GetType().Assembly != typeof(Object).Assembly)
            foreach (var f in Fields(c.GetType()))
            {
                bool header = f.IsDefined(typeof(HeaderAttribute));
                // Each [Header] starts a new group on the component's own object. If the header
                // field holds a GameObject, the blank children of the following fields go under it
                // until the next header.
                if (header) group = c.gameObject;
                FillField(c, f, group, "", 0);
                if (header && f.GetValue(c) is GameObject g && g) group = g;
            }
        After(c);
        LoadData(c);
        depth--;
        return c;
    }

    void LoadData(Component c)
    {
        string name = c.GetType().Name;
        if (!json.TryGetValue(name, out var text))
        {
            var file = Path.Combine(dataDir, name + ".json");
            json[name] = text = File.Exists(file) ? File.ReadAllText(file) : null;
        }
        // Only fields present in the JSON are overwritten; all others keep what Before and the
        // fill gave them.
        if (text != null) JsonUtility.FromJsonOverwrite(text, c);
    }

    /// <summary>Unity's serialized fields: public or [SerializeField], of a serializable type, base classes first.</summary>
    static IEnumerable<FieldInfo> Fields(Type type)
    {
        var types = new List<Type>();
        // Collects the chain up to but not including MonoBehaviour, inserting at the front, so
        // base-class fields come first.
        for (var x = type; x != null && x != typeof(MonoBehaviour) && x != typeof(object); x = x.BaseType) types.Insert(0, x);
        // Keeps fields that are not readonly, not [NonSerialized], public or marked
        // [SerializeField], and not delegates.
        return types.SelectMany(x => x.GetFields(All | BindingFlags.DeclaredOnly)).Where(f => !f.IsInitOnly && (f.Attributes & FieldAttributes.NotSerialized) == 0
            && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !typeof(Delegate).IsAssignableFrom(f.FieldType));
    }

    /// <summary>
    /// What a scene holds for an unassigned field: a blank child with the component (or the shared one),
    /// a blank sprite, "" for strings, empty arrays and lists, new instances of [Serializable] classes.
    /// </summary>
    void FillField(object target, FieldInfo f, GameObject owner, string prefix, int level)
    {
        Type t = f.FieldType;
        // Uses the field's existing value to decide whether anything needs filling.
        object v = f.GetValue(target);
        string name = prefix + f.Name;
        if (typeof(Object).IsAssignableFrom(t))
        {
            // A live object is kept; a null or destroyed one tests false and is replaced.
            if (v is Object o && o) return;
            // Shared components win over new children, so every ShareContent field points to the
            // one instance. Abstract component types and Unity objects not handled here, such as
            // clips, stay null.
            if (shared.TryGetValue(t, out var s)) f.SetValue(target, s);
            else if (t == typeof(Sprite)) f.SetValue(target, Sprite.Create(name));
            else if (t == typeof(GameObject)) f.SetValue(target, Obj(name, owner.transform));
            else if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract) f.SetValue(target, Comp(t, name, owner.transform));
        }
        else if (v != null) { if (t.IsClass && (t.Attributes & TypeAttributes.Serializable) != 0 && (t.Namespace ?? "") == "" && level < 4) FillNested(v, owner, name, level); }
        else if (t == typeof(string)) f.SetValue(target, "");
        else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
        else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(t));
        else if (t.IsClass && (t.Attributes & TypeAttributes.Serializable) != 0 && !t.IsAbstract && (t.Namespace ?? "") == "" && level < 4)
        {
            // Passes true so classes with only a non-public parameterless constructor can still be
            // created.
            f.SetValue(target, v = Activator.CreateInstance(t, true));
            FillNested(v, owner, name, level);
        }
    }

    void FillNested(object v, GameObject owner, string name, int level)
    {
        // Nested fields are named "outer.inner" and their blank children go under the same owner
        // object.
        foreach (var g in Fields(v.GetType())) FillField(v, g, owner, name + ".", level + 1);
    }

    static void Set(object o, string field, object value)
    {
        for (var t = o.GetType(); t != null; t = t.BaseType)
            if (t.GetField(field, All | BindingFlags.DeclaredOnly) is FieldInfo f) { f.SetValue(o, value); return; }
        // Throws when no class in the chain declares the field, so a table entry naming an unknown
        // field stops the build.
        throw new MissingFieldException(o.GetType().Name, field);
    }

    /// <summary>n slots of T under owner, set as owner's array field.</summary>
    T[] Slots<T>(Component owner, string field, int n, bool active = true, Action<T, int> init = null, Transform parent = null) where T : Component
    {
        var slots = new T[n];
        // Slots are named after the field plus an index, for example "units0" to "units4". init
        // runs after each slot's Setup, and parent overrides where the slots are placed.
        for (int i = 0; i < n; i++) { slots[i] = Comp<T>(field + i, parent ?? owner.transform, active); init?.Invoke(slots[i], i); }
        Set(owner, field, slots);
        return slots;
    }

    /// <summary>A filter tab with an "all" toggle (value -1) and one toggle per value.</summary>
    UIFilterToggle Filter(Component owner, string name, int from, int to)
    {
        var filter = Comp<UIFilterToggle>(name, owner.transform);
        // allToggle already exists here, because the filter's Setup filled it.
        Set(Get(filter, "allToggle"), "value", -1);
        // from 1 to 7 gives seven toggles valued 1 to 7, besides the "all" toggle valued -1.
        Slots<EToggle>(filter, "toggles", to - from + 1, true, (e, i) => Set(e, "value", from + i));
        return filter;
    }

    /// <summary>Explicit set-up that comes before the generic fill: shared objects, prefabs, arrays, values.</summary>
    void Before(Component c)
    {
        // Matched with IsInstanceOfType, so a subclass also receives its base class's entries.
        foreach (var (type, field, value) in Values) if (type.IsInstanceOfType(c)) Set(c, field, value);
        // Any class that derives from Factory<T>, however indirectly, gets T's shared prefab in
        // its "prefab" field.
        for (var t = c.GetType(); t != null; t = t.BaseType)
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Factory<>)) Set(c, "prefab", Prefab(t.GetGenericArguments()[0]));
        if (c is sPanel) c.gameObject.AddComponent<Animator>();
        // Tabs are created inactive, as children of the panel.
        if (Tabs.TryGetValue(c.GetType(), out var tabs)) Set(c, "tabs", tabs.Select(t => (sTab)Comp(t, t.Name, c.transform, false)).ToArray());
        switch (c)
        {
            // Registered before its own fill, so every later field of this type receives this
            // instance.
            case ShareContent _: shared[typeof(ShareContent)] = c; break;
            case DatabaseSystem _:
                Set(c, "databases", new[] { typeof(HeroDatabase), typeof(MonsterDatabase), typeof(MapDatabase), typeof(ItemDatabase),
                    typeof(RewardDatabase), typeof(InformationDatabase) }.Select(t => (BaseDatabase)Comp(t, t.Name, c.transform)).ToArray());
                break;
            case ThirdPartySystem _:
                Set(c, "parties", new[] { typeof(GoogleAnalytics), typeof(GoogleAdmob), typeof(VideoAds) }
                    .Select(t => (BaseThirdParty)Comp(t, t.Name, c.transform)).ToArray());
                break;
            case GoogleAnalytics _: c.gameObject.AddComponent<GoogleAnalyticsV4>(); break;
            case SoundInstance _: Set(c, "m_source", c.GetComponent<AudioSource>()); break;
            case HelperLog _:
                var picker = Comp<HelperLogPicker>("LogCanvas", c.transform, false);
                var logPanel = Obj("logPanel", picker.transform, false);
                Set(c, "logPanel", logPanel);
                Set(c, "logText", Comp<Text>("logText", logPanel.transform));
                break;
            case SpriteMapper _:
                Set(c, "mappers", new[] { "gold", "gem", "soul", "exp" }.Select(n => new SpriteMapperElement { name = n, sprite = Sprite.Create(n) }).ToArray());
                break;
            case BaseVisualDictionary _:
                // The element type comes from the field itself, so the array and its single entry
                // are built without naming that type. The entry maps id "hit" to the VisualEffect
                // prefab.
                var infos = Array.CreateInstance(Fields(c.GetType()).First(f => f.Name == "infos").FieldType.GetElementType(), 1);
                var info = Activator.CreateInstance(infos.GetType().GetElementType(), true);
                Set(info, "id", "hit");
                Set(info, "obj", Prefab(typeof(VisualEffect)));
                infos.SetValue(info, 0);
                Set(c, "infos", infos);
                break;
            // The prefab is stored inactive, so copies made from it start inactive.
            case VisualEffect _: c.gameObject.SetActive(false); break;
            case HoverTextFactory _: Set(c, "prefab", Prefab(typeof(HoverTextUI))); break;
            case PopupCombat _:
                foreach (var side in new[] { "hero", "monster" })
                    Set(c, side, new UnitCombatElement());
                // Each side is replaced with a fresh element first, so its attack sounds can be
                // set.
                Set(Get(c, "hero"), "sfxAttacks", new[] { "sfx_hero_attack" });
                Set(Get(c, "monster"), "sfxAttacks", new[] { "sfx_monster_attack" });
                break;
            case UIInventoryTabItem _:
            case UIInventoryTabMisc _: Slots<ItemEquipmentUI>(c, "itemEquipments", 20); break;
            // Eight inactive tutorials with ids 1 to 8.
            case PopupTutorial _: Slots<TutorialUnit>(c, "tutorials", 8, false, (u, i) => Set(u, "tutorialId", i + 1)); break;
            case PopupChestInfo _:
                Set(c, "chestUIs", new[] { typeof(ChestInfoUINormal), typeof(ChestInfoUISoul), typeof(ChestInfoUIGem) }
                    .Select(t => (ChestInfoUI)Comp(t, t.Name, c.transform, false)).ToArray());
                break;
            case TabForgottenTowerMMRBattle _: Slots<MMRBattleUnitUI>(c, "units", 5); break;
            case InstanceMapSelectUI _: Slots<MonsterUILoader>(c, "monsterLoaders", 3); break;
            case CombatUILoader _: Slots<CombatItemUI>(c, "itemUIs", 3); break;
            case UITabAlchemyForgeItem _: Slots<ItemRequirementIconUI>(c, "itemRequirementUIs", 3); break;
            case PopupConfigFiltering _:
                // Type values run from 1 to 7 and rarity values from 0 to 6.
                Set(c, "typeFilter", Filter(c, "typeFilter", 1, 7));
                Set(c, "rarityFilter", Filter(c, "rarityFilter", 0, 6));
                break;
        }
    }

    /// <summary>Explicit set-up after the fill.</summary>
    void After(Component c)
    {
        // Must run after the fill, which creates afterOpenObject; the ten reward slots go under
        // it, inactive.
        if (c is ChestInfoUINormal) Slots<ItemRewardUI>(c, "itemRewards", 10, false, null, ((GameObject)Get(c, "afterOpenObject")).transform);
        if (c is PanelEquipment)
            foreach (var slot in c.GetComponentsInChildren<ItemEquipmentUI>(true)) Set(slot, "openMode", ItemUIOpenMode.Equipment);
    }
}

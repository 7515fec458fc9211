// The host's part of Monstreasure: the scenes and prefabs that Unity's editor would hold, built in code and
// wired as the scenes wire them. Art is a blank placeholder: plain images and texts. No game logic lives here.
using System;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Holds the name passed to the last Load, which show prints in its header. It is set even for
    /// a name that matches no case, which leaves a canvas holding only the Prefabs object.
    /// </summary>
    public static string Current;

    /// <summary>
    /// Inactive holder for templates under the current canvas. Everything built beneath it stays
    /// out of find and show, because both skip objects that aren't active in the hierarchy.
    /// </summary>
    static GameObject prefabs;
    /// <summary>
    /// Set by MonsterPrefabs during the same Load and read by the builders that run after it.
    /// </summary>
    static TempPrefabHolder holder;

    /// <summary>
    /// Unloads the current scene, then builds the named one under a new root Canvas.
    /// </summary>
    public static void Load(string name)
    {
        UnityHost.UnloadScene();
        Current = name;
        GameObject canvas = Make("Canvas", null);
        // In Unity, components added under an inactive object get no Awake or OnEnable until it
        // becomes active, so every field below is wired before any of them runs.
        canvas.SetActive(false);
        prefabs = Make("Prefabs", canvas.transform);
        // Prefabs keeps its own inactive flag, so it stays hidden after the canvas is switched on
        // at the end.
        prefabs.SetActive(false);
        switch (name)
        {
            case "Menu":
                Menu(canvas.transform);
                break;
            case "LaunchScene":
                LaunchScene(canvas.transform);
                break;
            case "Home":
                Home(canvas.transform);
                break;
            case "World":
                World(canvas.transform);
                break;
        }
        // Objects switched off during the build, such as hidden panels and prompts, stay off when
        // the canvas turns on.
        canvas.SetActive(true);
    }

    static void Menu(Transform canvas)
    {
        Make("ClearPlayerPrefs", canvas).AddComponent<ClearPlayerPrefs>();
        Text("Version", canvas, "").gameObject.AddComponent<VersionDisplay>();
        GameObject warning = Make("SaveWarning", canvas);
        Text("WarningText", warning.transform, "A save already exists. A new game overwrites it!");
        StartNewGame startNewGame = Make("StartNewGame", canvas).AddComponent<StartNewGame>();
        // StartNewGame is given the warning panel. The panel's confirm and cancel buttons are then
        // built inside it, so they are hidden along with it.
        startNewGame.saveWarning = warning;
        Button("NewGame", canvas, startNewGame.CheckNewGame);
        Button("ConfirmNewGame", warning.transform, startNewGame.NewGame);
        // Cancel hides the panel through a lambda, with no script involved.
        Button("CancelNewGame", warning.transform, () => warning.SetActive(false));
        warning.SetActive(false);
        Button("Continue", canvas, () => SceneManager.LoadScene("Home")).gameObject.AddComponent<DisableButtonIfNoSave>();

        GameObject settings = Make("Settings", canvas);
        FPS fps = Text("FPSDisplay", settings.transform, "").gameObject.AddComponent<FPS>();
        Button("FPSToggle", settings.transform, fps.Toggle);
        Button("FPSOn", settings.transform, fps.TurnOn);
        Button("FPSOff", settings.transform, fps.TurnOff);
        // filename and extension are set by name through Set. The two path texts differ only in
        // those values: save with json, and log with log.
        Set(Text("SavePath", settings.transform, "").gameObject.AddComponent<ShowPersistentPath>(), "filename", "save", "extension", "json");
        Set(Text("LogPath", settings.transform, "").gameObject.AddComponent<ShowPersistentPath>(), "filename", "log", "extension", "log");
        Make("SystemDetails", settings.transform).AddComponent<SystemDetails>();
        Make("DataTest", settings.transform).AddComponent<DataTest>();
        JSONItems items = Make("JSONItems", settings.transform).AddComponent<JSONItems>();
        Button("LoadItems", settings.transform, items.Init);

        // DebugLog is made before the feedback panel so it can be handed to SendFeedback below.
        DebugLog debugLog = Make("DebugLog", canvas).AddComponent<DebugLog>();
        GameObject panel = Make("FeedbackPanel", canvas);
        Button("Feedback", canvas, () => panel.SetActive(true));
        SendFeedback feedback = panel.AddComponent<SendFeedback>();
        feedback.message = Text("Message", panel.transform, "");
        // The attach-log choice is a bare Toggle, so the toggle command reaches it by the name
        // AttachLog.
        feedback.attachLog = Make("AttachLog", panel.transform).AddComponent<Toggle>();
        feedback.Sending = Text("Sending", panel.transform, "Sending...").gameObject;
        feedback.Success = Text("Success", panel.transform, "Thanks! Your feedback was sent.").gameObject;
        feedback.Failure = Text("Failure", panel.transform, "Sorry, the feedback could not be sent.").gameObject;
        feedback.debugLog = debugLog;
        Button("Send", panel.transform, feedback.SendMessage);
        Button("CloseFeedback", panel.transform, () => panel.SetActive(false));
        // The three status texts and the panel itself start hidden, and only the Feedback button
        // on the canvas opens the panel.
        feedback.Sending.SetActive(false);
        feedback.Success.SetActive(false);
        feedback.Failure.SetActive(false);
        panel.SetActive(false);
    }

    static void LaunchScene(Transform canvas)
    {
        // The monster templates must exist first, since the starters below are cloned from holder.
        MonsterPrefabs(canvas);
        ChooseStarter chooseStarter = Make("ChooseStarter", canvas).AddComponent<ChooseStarter>();
        // The clones are placed on the canvas, outside the inactive Prefabs object, and renamed
        // StarterA and StarterB so commands can address them.
        chooseStarter.a = Instantiate(holder.Slime, canvas, "StarterA").GetComponent<MonsterDisplayBase>();
        chooseStarter.b = Instantiate(holder.Mosswing, canvas, "StarterB").GetComponent<MonsterDisplayBase>();
        Button("SelectA", canvas, chooseStarter.SelectA);
        Button("SelectB", canvas, chooseStarter.SelectB);
        chooseStarter.capturedMonsterPrompt = Prompt(canvas);
        // The prompt's nickname input is shared as ChooseStarter's monsterName field.
        chooseStarter.monsterName = chooseStarter.capturedMonsterPrompt.nickname;
        // The lambda reads the field at click time, so type Nickname Blob followed by click
        // Confirm passes "Blob". Confirm lives inside the prompt and is hidden along with it.
        Button("Confirm", chooseStarter.capturedMonsterPrompt.transform, () => chooseStarter.Confirm(chooseStarter.monsterName.text));
    }

    static void Home(Transform canvas)
    {
        MonsterPrefabs(canvas);
        GameObject sign = Sign(canvas, out TextMeshProUGUI signText);
        // Sixteen box slots plus four team slots; Slots sets their layout.
        MonsterSlotController slots = Slots(canvas, 16);
        TestLoadMonster loader = Make("TestLoadMonster", canvas).AddComponent<TestLoadMonster>();
        loader.prefabHolder = holder;
        loader.monsterParent = Make("Monsters", canvas).GetComponent<RectTransform>();
        loader.monsterSlotController = slots;

        StatsDisplay stats = Make("StatsDisplay", canvas).AddComponent<StatsDisplay>();
        // The drop area is a sibling of StatsDisplay, not its child. It stays active and can take
        // a drop while the stats panel is hidden, and its Image makes it appear in show.
        GameObject dropArea = Make("StatsDropArea", canvas);
        dropArea.AddComponent<Image>();
        dropArea.AddComponent<StatsDisplayAccepter>().statsDisplay = stats;
        stats.monsterName = Text("StatsName", stats.transform, "");
        stats.level = Text("StatsLevel", stats.transform, "");
        stats.hp = Text("StatsHP", stats.transform, "");
        stats.mp = Text("StatsMP", stats.transform, "");
        stats.attack = Text("StatsAttack", stats.transform, "");
        stats.defense = Text("StatsDefense", stats.transform, "");
        stats.speed = Text("StatsSpeed", stats.transform, "");
        stats.xp = Text("StatsXP", stats.transform, "");
        stats.xpSlider = Make("StatsXPSlider", stats.transform).AddComponent<Slider>();
        stats.move1 = MoveDisplay("StatsMove1", stats.transform);
        stats.move2 = MoveDisplay("StatsMove2", stats.transform);
        stats.move3 = MoveDisplay("StatsMove3", stats.transform);
        stats.move4 = MoveDisplay("StatsMove4", stats.transform);
        stats.monsterLocation = Make("StatsMonster", stats.transform).GetComponent<RectTransform>();
        // The pedestal rotates its own RectTransform at speed 30.
        RotateUIImage rotate = Make("StatsPedestal", stats.transform).AddComponent<RotateUIImage>();
        rotate.rectTransform = rotate.GetComponent<RectTransform>();
        rotate.speed = 30f;
        stats.prefabHolder = holder;
        Button("CloseStats", stats.transform, stats.Close);
        stats.gameObject.SetActive(false);

        // Header and Detail are templates under Prefabs that are handed to ReturnedHome rather
        // than shown.
        TextMeshProUGUI header = Text("Header", prefabs.transform, "");
        TextMeshProUGUI detail = Text("Detail", prefabs.transform, "");
        GameObject results = Make("Results", canvas);
        ReturnedHome returned = Make("ReturnedHome", canvas).AddComponent<ReturnedHome>();
        returned.resultsArea = results.GetComponent<RectTransform>();
        returned.content = Make("ResultsContent", results.transform).GetComponent<RectTransform>();
        returned.header = header;
        returned.detail = detail;
        Button("CloseResults", results.transform, () => results.SetActive(false));
        // The results panel starts hidden, and CloseResults hides it again.
        results.SetActive(false);

        ItemTab itemTab = ItemTab(canvas);

        TravelTab travel = Make("TravelTab", canvas).AddComponent<TravelTab>();
        travel.monsterSlotController = slots;
        travel.sign = sign;
        travel.signText = signText;
        travel.content = Make("TravelContent", travel.transform).GetComponent<RectTransform>();
        // The explore button template is built under Prefabs. It has a MapName label, a "new!"
        // text that also carries an Image, and a Button whose click calls the template's Activate.
        GameObject exploreButton = Make("ExploreButton", prefabs.transform);
        travel.buttonPrefab = exploreButton.AddComponent<ExploreButton>();
        travel.buttonPrefab.text = Text("MapName", exploreButton.transform, "");
        travel.buttonPrefab.newImage = Text("New", exploreButton.transform, "new!").gameObject.AddComponent<Image>();
        exploreButton.AddComponent<Button>().onClick.AddListener(travel.buttonPrefab.Activate);

        Explore explore = Make("Explore", canvas).AddComponent<Explore>();
        explore.monsterSlotController = slots;
        Button("GoExplore", canvas, explore.GoExplore);
    }

    /// <summary>
    /// Builds the item tab: material and equipment lists, each with a content area and a button
    /// template, plus detail panes for both kinds, craft controls, and four equipment slots that
    /// each have a clear button.
    /// </summary>
    static ItemTab ItemTab(Transform canvas)
    {
        ItemTab itemTab = Make("ItemTab", canvas).AddComponent<ItemTab>();
        Transform tab = itemTab.transform;
        itemTab.matInfoPrefab = Text("MatInfo", prefabs.transform, "");

        itemTab.materialScrollArea = Make("MaterialScrollArea", tab).AddComponent<MaterialScrollArea>();
        itemTab.materialScrollArea.itemTab = itemTab;
        itemTab.materialScrollArea.content = Make("Content", itemTab.materialScrollArea.transform).GetComponent<RectTransform>();
        itemTab.materialScrollArea.buttonPrefab = ItemButton<MaterialButton>("MaterialButton");
        itemTab.materialScrollArea.buttonPrefab.GetComponent<Button>().onClick.AddListener(itemTab.materialScrollArea.buttonPrefab.Activate);

        itemTab.equipmentScrollArea = Make("EquipmentScrollArea", tab).AddComponent<EquipmentScrollArea>();
        itemTab.equipmentScrollArea.itemTab = itemTab;
        itemTab.equipmentScrollArea.content = Make("Content", itemTab.equipmentScrollArea.transform).GetComponent<RectTransform>();
        itemTab.equipmentScrollArea.buttonPrefab = ItemButton<EquipmentButton>("EquipmentButton");
        itemTab.equipmentScrollArea.buttonPrefab.GetComponent<Button>().onClick.AddListener(itemTab.equipmentScrollArea.buttonPrefab.Activate);

        itemTab.materialDisplay = Make("MaterialDisplay", tab).GetComponent<RectTransform>();
        itemTab.matName = Text("MatName", itemTab.materialDisplay, "");
        itemTab.matDescription = Text("MatDescription", itemTab.materialDisplay, "");
        // Both panes get children named Content, as do the two scroll areas. While all of them are
        // active, find resolves Content to the material list's and Content#2 through Content#4 to
        // the others in build order.
        itemTab.matFoundContent = Make("Content", Make("MatFound", itemTab.materialDisplay).transform).GetComponent<RectTransform>();
        itemTab.matUsedContent = Make("Content", Make("MatUsed", itemTab.materialDisplay).transform).GetComponent<RectTransform>();

        itemTab.equipmentDisplay = Make("EquipmentDisplay", tab).GetComponent<RectTransform>();
        itemTab.equipName = Text("EquipName", itemTab.equipmentDisplay, "");
        itemTab.equipDescription = Text("EquipDescription", itemTab.equipmentDisplay, "");
        itemTab.equipMaterials = Text("EquipMaterials", itemTab.equipmentDisplay, "");
        itemTab.slider = Make("CraftAmount", itemTab.equipmentDisplay).AddComponent<Slider>();
        // The slider's value is ignored here; SliderChanged is called on every change.
        itemTab.slider.onValueChanged.AddListener(value => itemTab.SliderChanged());
        itemTab.craftButton = Button("Craft", itemTab.equipmentDisplay, itemTab.Craft);
        itemTab.craftButtonText = Text("CraftText", itemTab.craftButton.transform, "");
        itemTab.takeButton = Button("Take", itemTab.equipmentDisplay, itemTab.Take);

        itemTab.equipmentSlots = new EquipmentSlotHome[4];
        for (int i = 0; i < 4; i++)
        {
            // The loop variable is copied because a C# for variable is shared by all iterations;
            // without the copy every ClearSlot button would pass 4.
            int slot = i;
            itemTab.equipmentSlots[i] = EquipmentSlot("EquipmentSlot" + i, tab, i, "");
            Button("ClearSlot" + i, itemTab.equipmentSlots[i].transform, () => itemTab.ClearEquipmentSlot(slot));
        }
        return itemTab;
    }

    /// <summary>
    /// Builds a list-button template under Prefabs with a Button, the script T and a hidden Aura
    /// RawImage. T must declare fields named text and aura, which Set fills by reflection.
    /// </summary>
    static T ItemButton<T>(string name) where T : Component
    {
        GameObject button = Make(name, prefabs.transform);
        button.AddComponent<Button>();
        T script = button.AddComponent<T>();
        RawImage aura = Make("Aura", button.transform).AddComponent<RawImage>();
        // The aura is disabled, so show lists no highlight for the button until something enables
        // it.
        aura.enabled = false;
        Set(script, "text", Text("Label", button.transform, ""), "aura", aura);
        return script;
    }

    /// <summary>
    /// Makes a slot with an empty SlotText child and sets its slot number and required tag; the
    /// item tab's slots pass an empty tag.
    /// </summary>
    static EquipmentSlotHome EquipmentSlot(string name, Transform parent, int slotID, string requiredTag)
    {
        GameObject slot = Make(name, parent);
        Text("SlotText", slot.transform, "");
        EquipmentSlotHome home = slot.AddComponent<EquipmentSlotHome>();
        home.SlotID = slotID;
        home.requiredTag = requiredTag;
        return home;
    }

    /// <summary>
    /// Box slots come first as children, in a four-column grid 60 units apart; BoxSlot5 is in
    /// column 1, row 1, at (60, -60). Team slots follow in a column at x 300, so with boxCount 0
    /// the controller's first four children are the team slots.
    /// </summary>
    static MonsterSlotController Slots(Transform canvas, int boxCount)
    {
        GameObject controller = Make("MonsterSlotController", canvas);
        MonsterSlot[] box = new MonsterSlot[boxCount];
        for (int i = 0; i < boxCount; i++)
        {
            box[i] = Make("BoxSlot" + i, controller.transform, 60 * (i % 4), -60 * (i / 4)).AddComponent<MonsterSlot>();
            box[i].gameObject.AddComponent<Image>();
        }
        MonsterSlot[] team = new MonsterSlot[4];
        for (int i = 0; i < 4; i++)
        {
            team[i] = Make("TeamSlot" + i, controller.transform, 300, -60 * i).AddComponent<MonsterSlot>();
            team[i].gameObject.AddComponent<Image>();
        }
        MonsterSlotController slots = controller.AddComponent<MonsterSlotController>();
        // boxSlots and teamSlots are filled by name through Set once all the slots exist.
        Set(slots, "boxSlots", box, "teamSlots", team);
        return slots;
    }

    /// <summary>
    /// Five texts under one MoveDisplay: element, name, power, MP and description.
    /// </summary>
    static MoveDisplay MoveDisplay(string name, Transform parent)
    {
        MoveDisplay move = Make(name, parent).AddComponent<MoveDisplay>();
        move.element = Text("Element", move.transform, "");
        move.moveName = Text("MoveName", move.transform, "");
        move.basePower = Text("Power", move.transform, "");
        move.MP = Text("MP", move.transform, "");
        move.description = Text("Description", move.transform, "");
        return move;
    }

    /// <summary>
    /// Species, level and a nickname input, built hidden; each scene adds its own Confirm button.
    /// </summary>
    static CapturedMonsterPrompt Prompt(Transform canvas)
    {
        CapturedMonsterPrompt prompt = Make("CapturedMonsterPrompt", canvas).AddComponent<CapturedMonsterPrompt>();
        prompt.species = Text("Species", prompt.transform, "");
        prompt.level = Text("Level", prompt.transform, "");
        prompt.nickname = Make("Nickname", prompt.transform).AddComponent<TMP_InputField>();
        prompt.gameObject.SetActive(false);
        return prompt;
    }

    /// <summary>
    /// A hidden sign whose text is returned through signText; CloseSign hides it again.
    /// </summary>
    static GameObject Sign(Transform canvas, out TextMeshProUGUI signText)
    {
        GameObject sign = Make("Sign", canvas);
        signText = Text("SignText", sign.transform, "");
        Button("CloseSign", sign.transform, () => sign.SetActive(false));
        sign.SetActive(false);
        return sign;
    }

    // The monster prefabs: a look of parts with options and colour pickers, some choosing, some dependent.
    static void MonsterPrefabs(Transform canvas)
    {
        // A new holder is made on every load that needs monsters. The two templates differ in
        // species number, 1 or 2, and in their two colours.
        holder = Make("TempPrefabHolder", canvas).AddComponent<TempPrefabHolder>();
        holder.Slime = Monster("Slime", 1, new Color(0.4f, 0.9f, 0.5f), new Color(0.3f, 0.6f, 1f));
        holder.Mosswing = Monster("Mosswing", 2, new Color(0.3f, 0.6f, 0.2f), new Color(0.8f, 0.7f, 0.3f));
    }

    /// <summary>
    /// Builds one template under Prefabs. The Animator maps each of its four clip names to the
    /// SetAnimatingFalse event. Body is the only transform listed to flip, so the shape and eyes
    /// parts beneath it flip with it.
    /// </summary>
    static GameObject Monster(string name, int speciesID, Color first, Color second)
    {
        GameObject monster = Make(name, prefabs.transform);
        monster.AddComponent<Image>();
        MonsterStats stats = monster.AddComponent<MonsterStats>();
        MonsterDisplayBase display = monster.AddComponent<MonsterDisplayBase>();
        display.speciesID = speciesID;
        // monsterStats is set by name through Set, pointing the display at the stats component on
        // the same object.
        Set(display, "monsterStats", stats);
        monster.AddComponent<DraggableItem>();
        Animator animator = monster.AddComponent<Animator>();
        foreach (string clip in new[] { "TrDie", "TrTamed", "TrTakeDamage", "TrAttack" })
        {
            animator.clipEvents[clip] = "SetAnimatingFalse";
        }
        monster.AddComponent<MonsterAnimator>();
        GameObject body = Make("Body", monster.transform);
        display.stuffToFlip = new[] { body.GetComponent<RectTransform>() };
        // Only the body shape has a colour name; the eyes pass an empty one.
        Part("BodyShape", body.transform, new[] { "Round", "Tall" }, "body", first, second);
        Part("Eyes", body.transform, new[] { "BigEyes", "SmallEyes" }, "", first, second);
        display.levelText = Text("LevelText", monster.transform, "");
        display.nameText = Text("NameText", monster.transform, "");
        return monster;
    }

    /// <summary>
    /// Each option becomes a child named after it, holding a MonsterDisplayPartOption and an image
    /// child with a colour picker at index 0 of the two colours. Eyes, for example, gets
    /// BigEyes/BigEyesImage and SmallEyes/SmallEyesImage.
    /// </summary>
    static void Part(string name, Transform parent, string[] options, string colorName, Color first, Color second)
    {
        GameObject part = Make(name, parent);
        part.AddComponent<MonsterDisplayPart>();
        foreach (string option in options)
        {
            GameObject optionObject = Make(option, part.transform);
            optionObject.AddComponent<MonsterDisplayPartOption>();
            GameObject shape = Make(option + "Image", optionObject.transform);
            shape.AddComponent<Image>();
            MonsterColorPicker picker = shape.AddComponent<MonsterColorPicker>();
            picker.index = 0;
            picker.colorName = colorName;
            picker.colorOptions = new[] { first, second };
        }
    }

    /// <summary>
    /// Creates a named object, placed under parent when one is given and at the root otherwise, and
    /// sets its anchored position to x, y, which default to the origin.
    /// </summary>
    static GameObject Make(string name, Transform parent, float x = 0, float y = 0)
    {
        GameObject gameObject = new GameObject(name);
        if (parent != null)
        {
            gameObject.transform.SetParent(parent);
        }
        gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, y);
        return gameObject;
    }

    /// <summary>
    /// Clones the template under parent and gives the clone a fixed name, so commands can find it
    /// by that name.
    /// </summary>
    static GameObject Instantiate(GameObject prefab, Transform parent, string name)
    {
        GameObject clone = UnityEngine.Object.Instantiate(prefab, parent);
        clone.name = name;
        return clone;
    }

    static TextMeshProUGUI Text(string name, Transform parent, string text)
    {
        TextMeshProUGUI textMesh = Make(name, parent).AddComponent<TextMeshProUGUI>();
        textMesh.text = text;
        return textMesh;
    }

    static Button Button(string name, Transform parent, UnityAction onClick)
    {
        Button button = Make(name, parent).AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    // Sets serialized fields by name, as the editor's inspector does for private [SerializeField] ones.
    static void Set(object target, params object[] namesAndValues)
    {
        for (int i = 0; i < namesAndValues.Length; i += 2)
        {
            // Pairs are read as name, then value, and each field is looked up on the target's
            // runtime type. A misspelled name makes GetField return null so this line throws, and
            // a private field declared only on a base class is not found.
            target.GetType().GetField((string)namesAndValues[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, namesAndValues[i + 1]);
        }
    }
}

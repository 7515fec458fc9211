// The host's part of Monstreasure: the World scene (map, battle, barriers) and its prefabs, built in code.
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Builds the map, battle and barrier objects. MonsterPrefabs runs first so that holder is set
    /// for the loader and BattleCore below.
    /// </summary>
    static void World(Transform canvas)
    {
        MonsterPrefabs(canvas);
        GameObject sign = Sign(canvas, out TextMeshProUGUI signText);
        CapturedMonsterPrompt prompt = Prompt(canvas);
        // This scene asks for no box slots, so the controller holds only the four team slots,
        // TeamSlot0 to TeamSlot3.
        MonsterSlotController slots = Slots(canvas, 0);
        BattleCore battleCore = Make("BattleCore", canvas).AddComponent<BattleCore>();
        MapControl map = Make("MapControl", canvas).AddComponent<MapControl>();
        BarrierInfo barrier = Make("BarrierInfo", canvas).AddComponent<BarrierInfo>();

        MapTileDisplayController display = Make("Map", canvas).AddComponent<MapTileDisplayController>();
        // Tile, fog and barrier are templates under Prefabs; the fog template is a grey image and
        // the barrier one a text reading barrier.
        display.tilePrefab = Make("Tile", prefabs.transform).AddComponent<Image>();
        display.fogPrefab = Make("Fog", prefabs.transform);
        display.fogPrefab.AddComponent<Image>().color = Color.gray;
        display.barrierPrefab = Text("Barrier", prefabs.transform, "barrier").gameObject;
        // The team marker is a text on the canvas itself, not a template.
        display.teamMarker = Text("Team", canvas, "team").GetComponent<RectTransform>();

        map.battleCore = battleCore;
        map.mapDisplayer = display;
        map.barrierInfo = barrier;
        map.sign = sign;
        map.signText = signText;
        map.capturedMonsterPrompt = prompt;
        map.monsterSlotController = slots;
        map.bagText = Text("Bag", canvas, "");
        map.equipmentSlotHomes = new EquipmentSlotHome[4];
        string[] directions = { "Up", "Right", "Down", "Left" };
        // Direction numbers follow the array: 0 Up, 1 Right, 2 Down, 3 Left, so click MoveRight
        // calls Move(1). The copy gives each lambda its own index, and the same loop builds the
        // four MapEquipment slots with an empty tag.
        for (int i = 0; i < 4; i++)
        {
            int direction = i;
            Button("Move" + directions[i], canvas, () => map.Move(direction));
            map.equipmentSlotHomes[i] = EquipmentSlot("MapEquipment" + i, canvas, i, "");
        }
        Button("GoHome", canvas, map.GoHome);
        // This Confirm is added to the prompt built above and passes the nickname text read at
        // click time.
        Button("Confirm", prompt.transform, () => map.NameCapturedMonster(prompt.nickname.text));

        GameObject monsters = Make("Monsters", canvas);
        // The battle bars template lives under Prefabs and holds the MonsterBattle component and
        // the four sliders its gauges point to.
        GameObject bars = Make("BattleBars", prefabs.transform);
        bars.AddComponent<Image>();
        MonsterBattleGauges gauges = bars.AddComponent<MonsterBattleGauges>();
        gauges.monsterBattle = bars.AddComponent<MonsterBattle>();
        gauges.HP = Make("HP", bars.transform).AddComponent<Slider>();
        gauges.MP = Make("MP", bars.transform).AddComponent<Slider>();
        gauges.action = Make("Action", bars.transform).AddComponent<Slider>();
        gauges.XP = Make("XP", bars.transform).AddComponent<Slider>();

        TestLoadMonster loader = Make("TestLoadMonster", canvas).AddComponent<TestLoadMonster>();
        loader.prefabHolder = holder;
        loader.monsterParent = monsters.GetComponent<RectTransform>();
        loader.monsterSlotController = slots;
        // The loader is flagged for the battle area and shares BattleCore, the bars template, the
        // slots and the Monsters parent with BattleCore.
        loader.battleArea = true;
        loader.BattleBarsPrefab = bars;
        loader.battleCore = battleCore;

        battleCore.prefabHolder = holder;
        battleCore.monsterParent = monsters.GetComponent<RectTransform>();
        battleCore.monsterSlotController = slots;
        // A single enemy position at (400, 0).
        battleCore.enemyPositions = new[] { Make("EnemyPosition", canvas, 400, 0).GetComponent<RectTransform>() };
        battleCore.BattleBarsPrefab = bars;
        battleCore.mapDisplayer = display;
        battleCore.sign = sign;
        battleCore.signText = signText;
        battleCore.capturedMonsterPrompt = prompt;
        battleCore.currentMonsterDisplay = Text("CurrentMonster", canvas, "your turn").GetComponent<RectTransform>();
        // The current-monster marker and the move info both start hidden.
        battleCore.currentMonsterDisplay.gameObject.SetActive(false);
        battleCore.moveDisplay = MoveDisplay("MoveInfo", canvas);
        battleCore.moveDisplay.gameObject.SetActive(false);
        DraggableMove[] moves = new DraggableMove[4];
        // Four draggable moves named Move1 to Move4, each with a MoveName text and a CannotPay
        // text, all hidden at build. They are separate from the MoveUp-style direction buttons.
        for (int i = 0; i < 4; i++)
        {
            moves[i] = Make("Move" + (i + 1), canvas).AddComponent<DraggableMove>();
            moves[i].moveName = Text("MoveName", moves[i].transform, "");
            moves[i].badImage = Text("CannotPay", moves[i].transform, "not enough MP").gameObject;
            moves[i].battleCore = battleCore;
            moves[i].gameObject.SetActive(false);
        }
        battleCore.move1 = moves[0];
        battleCore.move2 = moves[1];
        battleCore.move3 = moves[2];
        battleCore.move4 = moves[3];
        battleCore.equipmentSlotHomes = new EquipmentSlotHome[4];
        for (int i = 0; i < 4; i++)
        {
            // Battle item slots require the battle tag, can be dragged, and each holds a Locked
            // text.
            battleCore.equipmentSlotHomes[i] = EquipmentSlot("BattleItem" + i, canvas, i, "battle");
            battleCore.equipmentSlotHomes[i].gameObject.AddComponent<DraggableSimple>();
            battleCore.equipmentSlotHomes[i].lockImage = Text("Locked", battleCore.equipmentSlotHomes[i].transform, "locked").gameObject;
        }

        battleCore.animatedMessages = Make("AnimatedMessages", canvas).AddComponent<AnimatedMessages>();
        TextMeshProUGUI message = Text("FloatingNumber", prefabs.transform, "");
        // The floating-number template carries an Animator with one clip event, DestroyThis,
        // alongside a DestroyThisGameobject component.
        message.gameObject.AddComponent<Animator>().clipEvents[""] = "DestroyThis";
        message.gameObject.AddComponent<DestroyThisGameobject>();
        battleCore.animatedMessages.messagePrefab = message;

        // The level-up menu is built with a fixed title, stat texts and four move displays, then
        // hidden; CloseLevelUp hides it again.
        LevelUpMenu levelUp = Make("LevelUpMenu", canvas).AddComponent<LevelUpMenu>();
        Text("LevelUpTitle", levelUp.transform, "Level up!");
        levelUp.monsterName = Text("LevelUpName", levelUp.transform, "");
        levelUp.level = Text("LevelUpLevel", levelUp.transform, "");
        levelUp.hp = Text("LevelUpHP", levelUp.transform, "");
        levelUp.mp = Text("LevelUpMP", levelUp.transform, "");
        levelUp.attack = Text("LevelUpAttack", levelUp.transform, "");
        levelUp.defense = Text("LevelUpDefense", levelUp.transform, "");
        levelUp.move1 = MoveDisplay("LevelUpMove1", levelUp.transform);
        levelUp.move2 = MoveDisplay("LevelUpMove2", levelUp.transform);
        levelUp.move3 = MoveDisplay("LevelUpMove3", levelUp.transform);
        levelUp.move4 = MoveDisplay("LevelUpMove4", levelUp.transform);
        Button("CloseLevelUp", levelUp.transform, () => levelUp.gameObject.SetActive(false));
        levelUp.gameObject.SetActive(false);
        battleCore.levelUpMenu = levelUp;

        barrier.mapControl = map;
        barrier.barrierName = Text("BarrierName", barrier.transform, "");
        barrier.barrierDescription = Text("BarrierDescription", barrier.transform, "");
        barrier.barrierTag = Text("BarrierTag", barrier.transform, "");
        barrier.monsterSlots = new MonsterSlot[4];
        for (int i = 0; i < 4; i++)
        {
            // The barrier takes the controller's first four children, which are the team slots
            // because this scene asked for no box slots.
            barrier.monsterSlots[i] = slots.transform.GetChild(i).GetComponent<MonsterSlot>();
        }
        barrier.optionButtons = new Button[8];
        barrier.optionTexts = new TextMeshProUGUI[8];
        for (int i = 0; i < 8; i++)
        {
            // Each option button captures its own index, holds an OptionText label and starts
            // hidden.
            int option = i;
            barrier.optionButtons[i] = Button("Option" + i, barrier.transform, () => barrier.UseOption(option));
            barrier.optionTexts[i] = Text("OptionText", barrier.optionButtons[i].transform, "");
            barrier.optionButtons[i].gameObject.SetActive(false);
        }
        Button("CancelBarrier", barrier.transform, barrier.Cancel);
        // The barrier panel starts hidden, and CancelBarrier is wired to its Cancel.
        barrier.gameObject.SetActive(false);
        sign.transform.SetParent(canvas);
        prompt.transform.SetParent(canvas);
    }
}

// The host's part for the ShapeTogether app: the Menu's game buttons and the scenes of the Enigma shape games
// (ApplicationScenes), built as the editor's scene files would hold them. Each game opens on its character
// selection (drag a character onto each player's place); the choice wakes the game, whose players place pieces
// on their stamp boxes; the end panel names the winners from the game's BooleanToCheck flags. The assets the
// scenes reference (shapes, the pieces' letters and libraries, settings, characters, mouths) are made here.
using System;
using System.Collections.Generic;
using System.Linq;
using Selbenix.Enigma;
using Selbenix.Enigma.Data;
using Selbenix.Enigma.Selector;
using Selbenix.Framework;
using Selbenix.Framework.UI;
using Selbenix.M_Analytics;
using Selbenix.M_Detection;
using Selbenix.Tools.Movers;
using Selbenix.UnityTools;
using UnityEngine;
using UnityEngine.UI;

namespace Play
{
    /// <summary>
    /// Builds the ShapeTogether menu and the scenes of the Enigma shape games in code, one public
    /// method per scene. Each game method calls scene, which makes a fresh canvas, a new set of
    /// assets and an inactive game object, and puts the character selection panel in front. It then
    /// adds the game's model, view and controller, sets their fields through Host.set, lays out the
    /// players' stamp boxes and characters, and builds an inactive end panel. launch is always the
    /// final call. When every place has a character, the selection handler passes the choice to the
    /// characters and activates the game, which starts the launcher.
    /// </summary>
    public static class EnigmaScenes
    {
        private static readonly string[] shapes = { "circle", "oval", "square", "rectangle", "triangle", "diamond", "pentagon", "hexagon" };

        /// <summary>The colour pieces and their tint (shown by `show` after the sprite).</summary>
        private static readonly (string id, Color color)[] colors =
        {
            ("red", new Color(1, 0, 0)), ("green", new Color(0, 1, 0)), ("blue", new Color(0, 0, 1)), ("yellow", new Color(1, 1, 0)),
            ("orange", new Color(1, 0.5f, 0)), ("purple", new Color(0.5f, 0, 0.5f)), ("pink", new Color(1, 0.5f, 0.75f)), ("brown", new Color(0.5f, 0.25f, 0)),
        };

        private static readonly string[] characters = { "fox", "bear", "owl", "frog" };

        #region Menu

        /// <summary>The ShapeTogether menu: a button for each game.</summary>
        public static void menu()
        {
            // The menu buttons are built only for ShapeTogether; in any other app this returns
            // before anything is made.
            if (Host.app != NorvovelAppString.SHAPETOGETHER) return;
            var root = Host.make("MenuGames");
            float x = 360;
            // Each ApplicationScenes name except SplashscreenEnigma gets a button, and that name
            // is also the scene the button opens; buttons are laid out left to right from x 360,
            // 300 apart (360, 660, 960 ...).
            foreach (string game in Enum.GetNames(typeof(ApplicationScenes)).Where(s => s != nameof(ApplicationScenes.SplashscreenEnigma)))
            {
                sceneButton(root.transform, "Btn" + game, game, x, 600);
                x += 300;
            }
        }

        private static void sceneButton(Transform parent, string name, string scene, float x, float y)
        {
            // name must begin with three characters to drop ("Btn"), because the label is named
            // from name.Substring(3): "BtnMenu" gives "TxtMenu".
            var button = add<NorvovelButton>(parent, name, x, y, 250, 150);
            button.targetGraphic = button.gameObject.AddComponent<Image>();
            // The three fields make a click open a scene, the one named by the scene argument.
            Host.set(button, "shouldOpenSomething", true);
            Host.set(button, "thingToOpen", NorvovelButtonOpenEvent.Scene);
            Host.set(button, "scene", scene);
            add<Text>(button.transform, "Txt" + name.Substring(3), x, y, 250, 50).text = scene;
        }

        #endregion

        #region Games

        public static void funnyFaces()
        {
            // The game object returned here stays inactive until the character selection
            // completes, so nothing added below runs before then.
            var (canvas, game, assets) = scene(PositionInActivity.Left, PositionInActivity.Right);
            var model = game.AddComponent<FunnyFacesModel>();
            var view = game.AddComponent<FunnyFacesView>();
            var controller = game.AddComponent<FunnyFacesController>();
            // Three rounds for two players; players numbers them in the order given, so Left is
            // player 1 and Right is player 2.
            letterSequence(model, view, assets, 3, players(game, PositionInActivity.Left, PositionInActivity.Right));
            // With that numbering, the Left player does the colour part of the tutorial and the
            // Right player the solid part.
            Host.set(model, "indexPlayerTutoColor", 1);
            Host.set(model, "indexPlayerTutoSolid", 2);
            Host.set(model, "handFaceDuration", 1f);
            Host.set(model.HelpManager, "numberMaxErrors", 1);
            // The model's own combination is read back and given to the target face, so the face
            // shows the combination the model chooses instead of a new one.
            var combination = Host.get<ColorShapeCombination>(model, "combinationToFind");
            var faces = game.AddComponent<FacesManager>();
            // The target face and the three found faces all use the same FacesManager.
            Host.set(view, "funnyFaceToFind", face(game.transform, "FunnyFaceToFind", 960, 700, faces, combination));
            // The found faces sit in a row at x 710, 960 and 1210 (460 + 250 × i for i = 1..3), y
            // 1050.
            Host.set(view, "foundFunnyFaces", Enumerable.Range(1, 3).Select(i => face(game.transform, "FoundFace" + i, 460 + 250 * i, 1050, faces)).ToList());
            Host.set(view, "animationCurve", AnimationCurve.Linear(0, 0, 1, 1));
            // No winner flags are passed, so this end panel shows the characters and the menu
            // button but no winner text.
            GameObject end = endPanel(canvas, new[] { PositionInActivity.Left, PositionInActivity.Right });
            // reshow toggles the panel off and on, so each end of the view shows it again and
            // reruns its checks.
            Host.get<UnityEngine.Events.UnityEvent>(view, "onEndView").AddListener(() => reshow(end));
            launch(game, controller);
        }

        public static void hungryForShapes()
        {
            var (canvas, game, assets) = scene(PositionInActivity.Left, PositionInActivity.Right);
            var model = game.AddComponent<HungryForShapesModel>();
            var view = game.AddComponent<HungryForShapesView>();
            var controller = game.AddComponent<HungryForShapesController>();
            var players = EnigmaScenes.players(game, PositionInActivity.Left, PositionInActivity.Right);
            letterSequence(model, view, assets, 3, players);
            // Outline is player 1 (Left) and solid is player 2 (Right); the end panel's flags
            // below use the same pairing.
            Host.set(model, "indexOutlinePlayer", 1);
            Host.set(model, "indexSolidPlayer", 2);
            Host.set(model, "moveShapeDuration", 0.5f);
            Host.set(model, "moveArmsDuration", 1f);
            Host.set(model.HelpManagerOutline, "numberMaxErrors", 1);
            Host.set(model.HelpManagerSolid, "numberMaxErrors", 1);
            // The monster gets one mouth per shape, built in assets.
            Host.set(Host.get<Monster>(view, "monster"), "monsterMouths", assets.mouths);
            Host.set(Host.get<Spinach>(view, "spinach"), "spinachAnimations", assets.spinach);
            // Three found images centred on the screen at x 810, 960 and 1110, with their dots
            // under them at y 950.
            Host.set(view, "foundImagesList", Enumerable.Range(1, 3).Select(i => add<NorvovelImage>(game.transform, "Found" + i, 660 + 150 * i, 1050, 100, 100)).ToList());
            Host.set(view, "dotsList", Enumerable.Range(1, 3).Select(i => add<NorvovelImage>(game.transform, "Dot" + i, 660 + 150 * i, 950, 50, 50)).ToList());
            // The image that flies from the winner's box to the found row (a struct the view keeps to itself)
            var animated = Host.get<System.Collections.IList>(view, "animatedImagesComponents");
            // The struct type is read from the list's generic argument, and its indexPlayer and
            // animatedImage fields are set by reflection.
            Type item = animated.GetType().GetGenericArguments()[0];
            foreach (PlayerComponent p in players)
            {
                // One entry per player: its image starts inactive, at the x of that player's stamp
                // box transform and y 600.
                object o = Activator.CreateInstance(item);
                item.GetField("indexPlayer").SetValue(o, p.indexPlayer);
                item.GetField("animatedImage").SetValue(o, inactive(add<NorvovelImage>(game.transform, "Animated" + p.indexPlayer, p.stampBox.transform.position.x, 600, 100, 100)));
                animated.Add(o);
            }
            // The Left player's winner text follows HasPlayerOutlineWon and the Right player's
            // follows hasPlayerSolidWon.
            GameObject end = endPanel(canvas, new[] { PositionInActivity.Left, PositionInActivity.Right }, (PositionInActivity.Left, Host.get<BooleanToCheck>(model, "HasPlayerOutlineWon")),
                (PositionInActivity.Right, Host.get<BooleanToCheck>(model, "hasPlayerSolidWon")));
            Host.get<UnityEngine.Events.UnityEvent>(view, "onViewEnd").AddListener(() => reshow(end));
            launch(game, controller);
        }

        public static void trainOfShapes()
        {
            var (canvas, game, assets) = scene(PositionInActivity.Left, PositionInActivity.Right);
            var model = game.AddComponent<TrainOfShapesModel>();
            var view = game.AddComponent<TrainOfShapesView>();
            var controller = game.AddComponent<TrainOfShapesController>();
            letterSequence(model, view, assets, 3, players(game, PositionInActivity.Left, PositionInActivity.Right));
            Host.set(model, "indexPlayerTutoColor", 1);
            Host.set(model, "indexPlayerTutoSolid", 2);
            Host.set(model, "lightFlashingDuration", 2f);
            Host.set(model.HelpManager, "numberMaxErrors", 1);
            // The train comes in from the left, its first wagon in front, and crosses the screen at 120 pixels a second
            var train = Host.place(Host.make("Train"), game.transform, -300, 700, 100, 100);
            var mover = add<SimpleLinearMover>(game.transform, "TrainMover", 0, 0, 1, 1);
            Host.set(mover, "objectToMove", train);
            Host.set(mover, "directionTranslation", new Vector3(1, 0, 0));
            Host.set(mover, "startSpeed", 4f);
            Host.set(view, "trainMover", mover);
            var faces = game.AddComponent<FacesManager>();
            var wagons = new List<FunnyFaceWagonComponent>();
            var points = new List<WagonPointComponent>();
            for (int i = 1; i <= 3; i++)
            {
                // Wagon i is placed at x -300 - 500 × (i - 1): -300, -800, -1300, so wagon 1 is at
                // the front.
                var element = add<ValidatedRectTransformElement>(train.transform, "Wagon" + i, -300 - 500 * (i - 1), 700, 400, 300);
                Host.set(element, "myRectTransform", (RectTransform)element.transform);
                var combination = element.gameObject.AddComponent<ColorShapeCombination>();
                // Each wagon's face gets that wagon's own combination, and all faces share one
                // FacesManager.
                wagons.Add(new FunnyFaceWagonComponent { funnyFace = face(element.transform, "Face" + i, element.transform.position.x, 700, faces, combination), validatedElement = element, colorShapeCombination = combination });
                // The progress points are at x 860, 960 and 1060 (760 + 100 × i), y 1150, one per
                // wagon.
                points.Add(new WagonPointComponent { validatedElement = element, pointImage = add<NorvovelImage>(game.transform, "Point" + i, 760 + 100 * i, 1150, 50, 50) });
            }
            Host.set(model, "funnyFacesComponents", wagons.ToArray());
            Host.set(Host.get<ProgressBarManager>(view, "progressBar"), "wagonPointComponents", points);
            var detector = Host.get<RectTransformElementsDetector>(model, "rectTransformElementsDetector");
            // The detector watches the three wagon elements; the cast lets them go into the list
            // of base RectTransformElement.
            Host.set(detector, "myElementsToDetect", wagons.Select(w => (RectTransformElement)w.validatedElement).ToList());
            Host.set(detector, "refreshRate", 0.5f);
            // When the detector reports a wagon leaving, the controller's OnElementLeave handles
            // it.
            Host.get<UnityElementDetectionEvent>(detector, "onElementLeft").AddListener(controller.OnElementLeave);
            // The train starts moving only when the view initialises, not when the scene is built.
            Host.get<UnityEngine.Events.UnityEvent>(view, "onInitView").AddListener(mover.StartTranslation);
            GameObject end = endPanel(canvas, new[] { PositionInActivity.Left, PositionInActivity.Right }, (PositionInActivity.Left, model.HasLeftPlayerWon), (PositionInActivity.Right, model.HasRightPlayerWon));
            Host.get<UnityEngine.Events.UnityEvent>(view, "onEndView").AddListener(() =>
            {
                // Detection and the train are stopped first, and then the end panel is shown.
                detector.StopDetection();
                mover.StopTranslation();
                reshow(end);
            });
            launch(game, controller);
        }

        public static void rememberTheSequence()
        {
            var (canvas, game, assets) = scene(PositionInActivity.Left, PositionInActivity.Right);
            var model = game.AddComponent<RememberTheSequenceModel>();
            var view = game.AddComponent<RememberTheSequenceView>();
            var controller = game.AddComponent<RememberTheSequenceController>();
            // No letterSequence call here, so the model and view are filled directly; their fields
            // are set one by one below.
            Host.fill(model, named);
            Host.fill(view, named);
            // The model player fills the top row with outlines; the reproduction row below appears once the sunshade closes
            var memories = new List<MemoryComponent>[2];
            var points = new List<PointComponent>();
            // Row 0 is the model row for the Left player at y 900, and row 1 is the reproduction
            // row for the Right player at y 300.
            foreach (var (row, position, y) in new[] { (0, PositionInActivity.Left, 900f), (1, PositionInActivity.Right, 300f) })
            {
                var sequence = add<LetterSequence>(game.transform, row == 0 ? "ModelSequence" : "ReproductionSequence", 960, y, 1, 1);
                // Three boxes per row at x 360, 960 and 1560; names such as "StampBoxModel1" give
                // content images named "ContentModel1".
                var boxes = Enumerable.Range(1, 3).Select(i => stampBox(sequence.transform, "StampBox" + (row == 0 ? "Model" : "Copy") + i, 360 + 600 * (i - 1), y)).ToList();
                Host.set(sequence, "stampBoxes", boxes);
                memories[row] = boxes.Select(b => { var m = b.gameObject.AddComponent<MemoryComponent>(); m.stampBox = b; return m; }).ToList();
                Host.set(view, row == 0 ? "modelLetterSequenceComponent" : "reproductionLetterSequenceComponent",
                    new LetterSequenceComponent { letterSequence = sequence, character = character(game.transform, position, row == 0 ? 100 : 1820, 600) });
                // The reproduction row begins inactive.
                if (row == 1) sequence.gameObject.SetActive(false);
            }
            // Points are made only for the reproduction row: one inactive image per box at the
            // box's x and y 600.
            foreach (MemoryComponent m in memories[1])
                points.Add(new PointComponent { memoryComponent = m, imagePoint = inactive(add<NorvovelImage>(game.transform, "Point" + m.stampBox.name, m.stampBox.transform.position.x, 600, 50, 50)) });
            // The easy and hard libraries are the same library.
            Host.set(model, "easyLetterLibrary", assets.letters);
            Host.set(model, "hardLetterLibrary", assets.letters);
            Host.set(model, "isTutorialOn", assets.tutorial);
            Host.set(model, "isEasyModeOn", assets.easy);
            Host.set(model, "modelMemorySequence", memories[0]);
            Host.set(model, "reproductionMemorySequence", memories[1]);
            // The tutorial letter is the outline piece the library gives for the first shape,
            // circle.
            Host.set(model, "letterTuto", assets.letters.GetOutline(assets.shapes[0]));
            Host.set(model, "comparisonDuration", 1f);
            Host.set(model, "comparisionAnimationCurve", AnimationCurve.Linear(0, 0, 1, 1));
            Host.set(model, "modelVisibleDuration", 2f);
            Host.set(model, "tutoBubbleShowingDuration", 2f);
            Host.set(Host.get<PointsManager>(model, "pointsManager"), "pointComponents", points);
            Host.set(view, "soundsNo", new[] { clip("no") });
            // Result targets line up with the box columns (x 360, 960, 1560) at y 600, between the
            // two rows.
            Host.set(view, "destinationResults", Enumerable.Range(1, 3).Select(i => (RectTransform)Host.place(Host.make("Result" + i), game.transform, 360 + 600 * (i - 1), 600, 100, 100).transform).ToList());
            Host.set(view, "modelImagesAnimated", Enumerable.Range(1, 3).Select(i => inactive(add<NorvovelImage>(game.transform, "ModelAnimated" + i, 360 + 600 * (i - 1), 900, 100, 100))).ToList());
            Host.set(view, "reproductionImagesAnimated", Enumerable.Range(1, 3).Select(i => inactive(add<NorvovelImage>(game.transform, "ReproductionAnimated" + i, 360 + 600 * (i - 1), 300, 100, 100))).ToList());
            var bubble = Host.get<ImageWithState>(view, "tutoBubbleImageWithState");
            // The bubble's object needs a NorvovelImage to show the idle and animated sprites set
            // just below.
            bubble.gameObject.AddComponent<NorvovelImage>();
            Host.set(bubble, "_spriteIdle", Host.sprite("bubbleIdle"));
            Host.set(bubble, "_spriteAnimated", Host.sprite("bubbleAnimated"));
            var sunshade = Host.get<SunshadeMask>(view, "sunshadeMask");
            // These are the animator trigger names used to open and close the sunshade.
            Host.set(sunshade, "triggerOpenSunshade", "triggerOpen");
            Host.set(sunshade, "triggerCloseSunshade", "triggerClose");
            GameObject end = endPanel(canvas, new[] { PositionInActivity.Left, PositionInActivity.Right }, (PositionInActivity.Left, model.HasModelPlayerWon), (PositionInActivity.Right, model.HasReproductionPlayerWon));
            Host.get<UnityEngine.Events.UnityEvent>(view, "onViewEnd").AddListener(() => reshow(end));
            launch(game, controller);
        }

        public static void fourPlayersGame()
        {
            // The order of this array fixes the player numbers: BottomLeft 1, TopLeft 2,
            // BottomRight 3, TopRight 4.
            PositionInActivity[] positions = { PositionInActivity.BottomLeft, PositionInActivity.TopLeft, PositionInActivity.BottomRight, PositionInActivity.TopRight };
            var (canvas, game, assets) = scene(positions);
            var model = game.AddComponent<FourPlayersGameModel>();
            var view = game.AddComponent<FourPlayersGameView>();
            var controller = game.AddComponent<FourPlayersGameController>();
            List<PlayerComponent> players = EnigmaScenes.players(game, positions);
            letterSequence(model, view, assets, 3, players);
            Host.set(model, "numberMaxValidations", 2);
            Host.set(model, "unlockDuration", 1f);
            Host.set(model, "openChestDuration", 1f);
            Host.set(model, "rewardDuration", 1f);
            Host.set(model, "moveCombinationDuration", 0.5f);
            Host.set(view, "animationCurveMoveCombination", AnimationCurve.Linear(0, 0, 1, 1));
            // Two teams: the left players (1, 2) and the right players (3, 4); in each, the first places the colour
            var flags = new List<(PositionInActivity, BooleanToCheck)>();
            // Team index i takes players 2i-1 and 2i: team 1 gets players 1 and 2 (the left
            // places) and team 2 gets 3 and 4 (the right places).
            foreach (var (team, index) in new[] { ("team1", 1), ("team2", 2) })
            {
                var t = Host.get<FourPlayerGameTeam>(model, team);
                Host.set(t, "indexTeam", index);
                Host.set(t, "player1", players[2 * index - 2]);
                Host.set(t, "player2", players[2 * index - 1]);
                // The tutorial's colour goes to the team's first player (1 or 3) and its shape to
                // the second (2 or 4).
                Host.set(t, "indexTutoColor", 2 * index - 1);
                Host.set(t, "indexTutoShape", 2 * index);
                Host.set(t, "isTutorialOn", assets.tutorial);
                // The injector gets the team's own combination.
                Host.set(t.CombinationInjector, "colorShapeCombination", t.ColorShapeCombination);
                // Team 1 shows its combination at x 700 and team 2 at x 1220, at y 600.
                t.TransformShowCombination.position = new Vector3(index == 1 ? 700 : 1220, 600, 0);
                // Each flag is paired with that player's place, in the same order as positions.
                flags.Add((positions[2 * index - 2], t.HasPlayer1Won));
                flags.Add((positions[2 * index - 1], t.HasPlayer2Won));
                var keys = Host.get<Keys>(view, "keysTeam" + index);
                // Two inactive keys per team at x 600 (team 1) or 1320 (team 2), at y 400 and 500.
                Host.set(keys, "imgKeys", Enumerable.Range(1, 2).Select(i => inactive(add<Image>(keys.transform, "Key" + index + i, index == 1 ? 600 : 1320, 300 + 100 * i, 50, 50))).ToArray());
                // Every Image under the keys object gets the key sprite, the inactive keys
                // included.
                foreach (Image key in keys.GetComponentsInChildren<Image>(true)) key.sprite = Host.sprite("key");
            }
            // Here the end panel is given to the view instead of being shown by a listener.
            Host.set(view, "endGamePanel", endPanel(canvas, positions, flags.ToArray()));
            // The end of the game's event, whose activity the initializer on the tracker names
            NorvovelAnalyticsEventTracker tracker = Scenes.tracks(Host.get<NorvovelAnalyticsEventTracker>(view, "eventTracker"), "ActivityEnd");
            // Host.set returns its target, so both fields are set on the new initializer in one
            // chained call.
            Host.set(Host.set(tracker.gameObject.AddComponent<ActivityFromApplicationSceneAnalyticsInitializer>(), "_tracker", tracker), "_sceneOfActivity", ApplicationScenes.FourPlayersGame);
            launch(game, controller);
        }

        #endregion

        #region Building

        /// <summary>
        /// Holds the assets one scene references; scene builds a new set for each scene.
        /// </summary>
        private class Assets
        {
            public Shape[] shapes;
            public EnigmaLettersLibrary letters;
            public ShapesLibrary shapesLibrary;
            public BooleanPlayerPref tutorial, easy;
            public Character[] characters;
            public MonsterMouth[] mouths;
            public SpinachAnimation[] spinach;
        }

        /// <summary>The assets the games reference: a shape each, the solid, outline and colour pieces, two settings, the characters.</summary>
        private static Assets assets()
        {
            // Each shape gives one solid letter with the shape's name as id and one outline letter
            // with "_line" added ("circle", "circle_line").
            var a = new Assets();
            a.shapes = shapes.Select(s => asset<Shape>(s, ("shapeName", s))).ToArray();
            var letters = new List<EnigmaLetter>();
            foreach (Shape shape in a.shapes)
            {
                letters.Add(asset<EnigmaSolid>(shape.ShapeName, ("id", shape.ShapeName), ("sprite", Host.sprite(shape.ShapeName)), ("shape", shape)));
                letters.Add(asset<EnigmaOutline>(shape.ShapeName + "_line", ("id", shape.ShapeName + "_line"), ("sprite", Host.sprite(shape.ShapeName + "_line")), ("shape", shape)));
            }
            // The colour letters follow the shape letters, so all of them go into one library.
            letters.AddRange(colors.Select(c => asset<EnigmaColor>(c.id, ("id", c.id), ("sprite", Host.sprite(c.id)), ("color", c.color))));
            a.letters = asset<EnigmaLettersLibrary>("EnigmaLettersLibrary", ("enigmaLetters", letters.ToArray()));
            a.shapesLibrary = asset<ShapesLibrary>("ShapesLibrary", ("shapes", a.shapes));
            // The two settings are stored under their own keys; the tutorial defaults to on and
            // easy mode to off.
            a.tutorial = asset<BooleanPlayerPref>("IsTutorialOn", ("key", "enigma_tutorial_on"), ("defaultValue", true));
            a.easy = asset<BooleanPlayerPref>("IsEasyModeOn", ("key", "enigma_easy_mode_on"), ("defaultValue", false));
            // Characters are built in the order of the characters array, which characterSelection
            // relies on to name them.
            a.characters = characters.Select(c => asset<Character>(c, ("mainSprite", Host.sprite(c)), ("endGameSprite", Host.sprite(c + "_end")),
                ("controller", new AnimatorOverrideController { name = c }))).ToArray();
            // Mouths and spinach animations come one per shape, named after it ("mouth_circle",
            // trigger "trigger_circle").
            a.mouths = a.shapes.Select(s => asset<MonsterMouth>("mouth_" + s.ShapeName, ("mouthShape", s), ("mouthId", "mouth_" + s.ShapeName))).ToArray();
            a.spinach = a.shapes.Select(s => asset<SpinachAnimation>("spinach_" + s.ShapeName, ("shape", s), ("triggerAnimation", "trigger_" + s.ShapeName))).ToArray();
            return a;
        }

        /// <summary>
        /// Creates the asset, names it, then sets the given fields in the order they are listed.
        /// </summary>
        private static T asset<T>(string name, params (string field, object value)[] fields) where T : ScriptableObject
        {
            T so = ScriptableObject.CreateInstance<T>();
            so.name = name;
            foreach (var (field, value) in fields) Host.set(so, field, value);
            return so;
        }

        /// <summary>The event system, a full-screen canvas, the character selection for those places, and the game (asleep until the choice).</summary>
        private static (Transform canvas, GameObject game, Assets assets) scene(params PositionInActivity[] positions)
        {
            Transform canvas = Host.screen();
            // Every scene call creates a new set of assets.
            Assets a = assets();
            // The game is made inactive before the selection panel is built, so it stays asleep
            // until the choice is made.
            var game = Host.place(Host.make("Game", typeof(AudioSource)), canvas, 960, 600, 1, 1);
            game.SetActive(false);
            characterSelection(canvas, game, a, positions);
            return (canvas, game, a);
        }

        /// <summary>Characters to drag (CharacterFox...) onto each player's place (DropLeft...); when every place has one, the game wakes with them.</summary>
        private static void characterSelection(Transform canvas, GameObject game, Assets a, PositionInActivity[] positions)
        {
            // A full-screen panel that waits for a character at each of the given places.
            var panel = add<CharactersSelector>(canvas, "PanelCharacters", 960, 600, 1920, 1200);
            Host.set(panel, "positionWaiting", positions);
            // a.characters was built from the characters array, so index i gives the same
            // character in both; draggables are at x 660, 860, 1060, 1260, named like
            // "CharacterFox".
            for (int i = 0; i < a.characters.Length; i++)
            {
                var draggable = add<CharacterDraggable>(panel.transform, "Character" + char.ToUpper(characters[i][0]) + characters[i].Substring(1), 660 + 200 * i, 1000, 150, 150);
                draggable.gameObject.AddComponent<Draggable>();
                Host.set(draggable, "image", draggable.gameObject.AddComponent<Image>());
                Host.set(draggable, "character", a.characters[i]);
            }
            foreach (PositionInActivity position in positions)
            {
                Vector2 at = place(position);
                var drop = add<DropArea>(panel.transform, "Drop" + position, at.x, at.y, 300, 300);
                var image = drop.gameObject.AddComponent<Image>();
                var selector = drop.gameObject.AddComponent<CharacterSelector>();
                Host.set(selector, "positionInActivity", position);
                // A drop sends the character to the place's selector, which reports it to the
                // panel and shows its sprite in the drop area.
                drop.OnDrop.AddListener(selector.SelectCharacter);
                Host.get<Selbenix.Enigma.Events.CharacterChooseEvent>(selector, "characterEvent").AddListener(panel.SelectCharacter);
                Host.get<Selbenix.Enigma.Events.CharacterSpriteEvent>(selector, "characterSpriteEvent").AddListener(s => image.sprite = s);
            }
            // Once every place is chosen, the characters are set up first and the game is
            // activated last, so the launcher that starts the game runs only after the characters
            // have their choice.
            Host.get<Selbenix.Enigma.Events.CharactersChooseEvent>(panel, "charactersChooseEvent").AddListener(chosen =>
            {
                foreach (CharacterActivity c in game.GetComponentsInChildren<CharacterActivity>(true)) c.InitCharacterActivity(chosen);
                // The search includes inactive objects because the end panel is still inactive.
                foreach (CharacterEndGame c in canvas.GetComponentsInChildren<CharacterEndGame>(true)) c.InitCharacterActivity(chosen);
                panel.gameObject.SetActive(false);
                game.SetActive(true);
            });
        }

        /// <summary>Where a player sits: the left and right halves, or the four corners.</summary>
        private static Vector2 place(PositionInActivity position)
        {
            // Left and BottomLeft share (300, 300), and Right and BottomRight share (1620, 300);
            // TopRight and any other value use the default (1620, 900).
            switch (position)
            {
                case PositionInActivity.Left: case PositionInActivity.BottomLeft: return new Vector2(300, 300);
                case PositionInActivity.Right: case PositionInActivity.BottomRight: return new Vector2(1620, 300);
                case PositionInActivity.TopLeft: return new Vector2(300, 900);
                default: return new Vector2(1620, 900);
            }
        }

        /// <summary>A player for each place, numbered from 1: a stamp box (StampBoxLeft...) and a character beside it.</summary>
        private static List<PlayerComponent> players(GameObject game, params PositionInActivity[] positions) =>
            positions.Select((position, i) =>
            {
                // Each character stands 350 px toward the centre from its box: Left's box at x 300
                // puts it at 650, Right's at 1620 puts it at 1270.
                Vector2 at = place(position);
                return new PlayerComponent
                {
                    indexPlayer = i + 1,
                    stampBox = stampBox(game.transform, "StampBox" + position, at.x, at.y),
                    character = character(game.transform, position, at.x < 960 ? at.x + 350 : at.x - 350, at.y),
                };
            }).ToList();

        private static StampBox stampBox(Transform parent, string name, float x, float y)
        {
            var box = add<StampBox>(parent, name, x, y, 400, 400);
            box.gameObject.AddComponent<Image>();
            Host.set(box, "_detectionHandler", box.gameObject.AddComponent<SimpleDetectionHandler>());
            // name must start with "StampBox"; the rest names the content image, so "StampBoxLeft"
            // gives "ContentLeft".
            Host.set(box, "_contentAnimated", inactive(add<NorvovelImage>(box.transform, "Content" + name.Substring("StampBox".Length), x, y, 100, 100)));
            return box;
        }

        private static CharacterActivity character(Transform parent, PositionInActivity position, float x, float y)
        {
            var character = add<CharacterActivity>(parent, "Character" + position, x, y, 200, 200);
            Host.set(character, "position", position);
            // The character's bubble starts hidden.
            Host.get<GameObject>(character, "_bubble").SetActive(false);
            return character;
        }

        /// <summary>The settings, libraries, rounds, players and voice lines that every letter-sequence game shares.</summary>
        private static void letterSequence(LetterSequenceModel model, LetterSequenceView view, Assets a, int rounds, List<PlayerComponent> players)
        {
            // Rounds, libraries and settings are the same kind of thing in every letter-sequence
            // game; easy and full libraries are the same assets.
            foreach (var (field, value) in new (string, object)[]
            {
                ("numberMaxIterations", rounds), ("easyLettersLibrary", a.letters), ("allLettersLibrary", a.letters), ("allShapesLibrary", a.shapesLibrary),
                ("easyShapesLibrary", a.shapesLibrary), ("isTutorialOn", a.tutorial), ("isEasyModeOn", a.easy),
            })
                Host.set(model, field, value);
            Host.set(view, "playerComponents", players);
            Host.set(view, "soundsYes", new[] { clip("yes") });
            Host.set(view, "soundsNo", new[] { clip("no") });
            // The fill runs after the fields above have been set.
            Host.fill(model, named);
            Host.fill(view, named);
        }

        /// <summary>A face (a blank face sprite and the combination's image) that shows a colour and shape combination.</summary>
        private static FunnyFace face(Transform parent, string name, float x, float y, FacesManager faces, ColorShapeCombination combination = null)
        {
            // The fill waits until the manager, the rect transform and the combination are set;
            // with no combination passed, the face gets a new one of its own.
            var face = add<FunnyFace>(parent, name, x, y, 300, 300, fillRefs: false);
            Host.set(face, "facesManager", faces);
            Host.set(face, "myRectTransform", (RectTransform)face.transform);
            Host.set(face, "colorSolidCombination", combination ?? face.gameObject.AddComponent<ColorShapeCombination>());
            Host.fill(face, named);
            return face;
        }

        /// <summary>The end panel (PanelEnd, asleep): each player's character, "winner" by those whose flag is true; a way back to the menu.</summary>
        private static GameObject endPanel(Transform canvas, PositionInActivity[] places, params (PositionInActivity position, BooleanToCheck flag)[] winners)
        {
            // Every place gets an end character; only the places listed in winners get a winner
            // text.
            var panel = Host.place(Host.make("PanelEnd"), canvas, 960, 600, 1920, 1200);
            foreach (PositionInActivity position in places)
            {
                Vector2 at = place(position);
                Host.set(add<CharacterEndGame>(panel.transform, "EndCharacter" + position, at.x, at.y, 200, 200), "position", position);
            }
            // With startTimerOnEnable set, the checks run after the panel is enabled, and reshow
            // relies on this to rerun them.
            var check = panel.AddComponent<TriggerEventsAfterDelay>();
            Host.set(check, "startTimerOnEnable", true);
            Host.set(check, "delay", -1f);
            foreach (var (position, flag) in winners)
            {
                // The winner text sits 200 px above the player's place, so Left's is at (300,
                // 500).
                var text = add<Text>(panel.transform, "TxtWinner" + position, place(position).x, place(position).y + 200, 300, 60);
                text.text = "Winner";
                var checker = text.gameObject.AddComponent<BooleanChecker>();
                // A true flag shows the text and a false one hides it.
                Host.get<UnityEngine.Events.UnityEvent>(checker, "onCheckValidEvent").AddListener(() => text.gameObject.SetActive(true));
                Host.get<UnityEngine.Events.UnityEvent>(checker, "onCheckInvalidEvent").AddListener(() => text.gameObject.SetActive(false));
                Host.get<UnityEngine.Events.UnityEvent>(check, "events").AddListener(() => checker.CheckObjects(flag));
            }
            // The way back opens the Menu scene.
            sceneButton(panel.transform, "BtnMenu", nameof(NorvovelScenes.Menu), 960, 300);
            panel.SetActive(false);
            return panel;
        }

        /// <summary>The game's launcher, last under the game: it starts the game when the game wakes.</summary>
        private static void launch(GameObject game, ActivityController controller)
        {
            // Every game method calls this last, so the launcher is added under the game after all
            // its other children.
            var launcher = Host.make("Launcher", typeof(ActivityLauncherOnEnable));
            launcher.transform.SetParent(game.transform);
            Host.set(launcher.GetComponent<ActivityLauncherOnEnable>(), "controller", controller);
        }

        /// <summary>Shows the panel afresh, so that it checks the winners again (RememberTheSequence ends each round).</summary>
        private static void reshow(GameObject panel)
        {
            // Turning it off first means it is enabled again even if it was already active.
            panel.SetActive(false);
            panel.SetActive(true);
        }

        /// <summary>
        /// Returns the same component so the call can wrap an expression that builds it.
        /// </summary>
        private static T inactive<T>(T component) where T : Component
        {
            component.gameObject.SetActive(false);
            return component;
        }

        private static AudioClip clip(string name) => new AudioClip { name = name };

        private static T add<T>(Transform parent, string name, float x, float y, float w, float h, bool fillRefs = true) where T : Component
        {
            var component = Host.place(Host.make(name), parent, x, y, w, h).AddComponent<T>();
            // fillRefs false returns the component unfilled, so the caller can set its fields
            // before filling it.
            return fillRefs ? Host.fill(component, named) : component;
        }

        /// <summary>A filled object's name: the field's (without its '_'), after its component's name unless that is the game.</summary>
        private static string named(Component component, string field)
        {
            string name = field.TrimStart('_');
            // "_bubble" on "CharacterLeft" gives "CharacterLeftBubble", while on "Game" it gives
            // just "bubble"; the field must have a character besides its leading underscores, or
            // name[0] throws.
            return component.name == "Game" ? name : component.name + char.ToUpper(name[0]) + name.Substring(1);
        }

        #endregion
    }
}

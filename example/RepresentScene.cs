/*
 * Builds the Represent scene from one Renderer object that carries RepresentControl, a character
 * whose Animation holds one clip per expression, and a Mouth object where SALSA drives a sprite
 * from an AudioSource. Panels for choosing, recording, inquiry and preprocessing are built beside
 * it, all but the expression panel inactive at start.
 */
using CrazyMinnow.SALSA;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Each name becomes a 2 s clip on the character's Animation, with "Happy" as its default.
    /// </summary>
    static readonly string[] expressions = { "Happy", "Sad", "Surprised", "Angry" };

    /// <summary>
    /// The expression recorder: the character with its expressions and FruitAnimation, the SALSA mouth,
    /// the choosing, recording and inquiry panels and the preprocessing camera. RepresentControl is added
    /// after SalsaConvertFruit, as the script execution order has it, so that while a make captures, its
    /// Update sets the sampled mouth offset after SalsaConvertFruit's Update has set the live one.
    /// </summary>
    static void RepresentScene()
    {
        GameObject go = Renderer();

        GameObject character = Obj("Character");
        Animation characterAnimation = Anim(character, 2, expressions);
        FruitAnimation fruit = Add<FruitAnimation>(character);
        // The UV transfer mesh sits on an active child, and each face mesh gets its own material
        // named after its object.
        fruit.uvTransferMesh = Add<SkinnedMeshRenderer>(Obj("UVTransfer", character));
        fruit.mouthMesh = Face<MeshRenderer>("MouthMesh", character, true);
        fruit.mouthPinyinMesh = Face<MeshRenderer>("MouthPinyinMesh", character, true);
        fruit.leftEyeMesh = Face<MeshRenderer>("LeftEye", character, true);
        fruit.rightEyeMesh = Face<MeshRenderer>("RightEye", character, true);
        // Facial and default materials are separate objects for the mouth and for each eye.
        fruit.facialMouthMaterial = new Material("FacialMouth");
        fruit.defaultMouthMaterial = new Material("DefaultMouth");
        fruit.facialLeftEyeMaterial = new Material("FacialLeftEye");
        fruit.defaultLeftEyeMaterial = new Material("DefaultLeftEye");
        fruit.facialRightEyeMaterial = new Material("FacialRightEye");
        fruit.defaultRightEyeMaterial = new Material("DefaultRightEye");

        GameObject mouth = Obj("Mouth");
        // The one AudioSource is shared by Salsa2D and the microphone input component.
        AudioSource source = Add<AudioSource>(mouth);
        SpriteRenderer sprite = Add<SpriteRenderer>(Obj("MouthSprite", mouth));
        Salsa2D salsa = Add<Salsa2D>(mouth);
        salsa.audioSrc = source;
        salsa.spriteRenderer = sprite;
        // Four sprites in order from rest to large.
        salsa.sprites = new[] { new Sprite("RestMouth"), new Sprite("SmallMouth"), new Sprite("MediumMouth"), new Sprite("LargeMouth") };
        Add<CM_MicInput_Salsa2D>(mouth).audioSrc = source;
        SalsaConvertFruit convert = Add<SalsaConvertFruit>(mouth);
        convert.fruitAnimation = fruit;
        convert.mouthPinyinMesh = fruit.mouthPinyinMesh;
        // Reads the material Face gave the pinyin mouth mesh, so this must come after that mesh is
        // created.
        convert.pinyinMouthMaterial = fruit.mouthPinyinMesh.sharedMaterial;
        convert.spriteRenderer = sprite;

        RepresentControl control = Add<RepresentControl>(go);
        control.characterAnimation = characterAnimation;
        control.mouthgGameObject = mouth;
        control.salsaConvertFruit = convert;

        GameObject select = control.selectExpressionPanelgGameObject = Obj("SelectExpressionPanel");
        SelectExpressionPanel panel = Add<SelectExpressionPanel>(select);
        // The panel shares the character's Animation with RepresentControl.
        panel.characterAnimation = control.characterAnimation;
        panel.confirmButton = Obj("ConfirmButton", select, false);
        panel.grid = Obj("Grid", select).transform;
        Add<UIGrid>(panel.grid.gameObject);
        // The expression button prefab holds a ButtonSlot with Label, Sprite and Boxe children,
        // and the panel keeps it as buttnPrefab.
        GameObject prefab = Engine.MakePrefab(Obj("ExpressionButton"));
        ButtonSlot slot = Add<ButtonSlot>(prefab);
        slot.label = Label("Label", prefab);
        slot.sprite = Add<UISprite>(Obj("Sprite", prefab));
        slot.boxe = Add<UISprite>(Obj("Boxe", prefab));
        Engine.MakePrefab(prefab);
        panel.buttnPrefab = prefab;

        GameObject recording = control.recordingPanelGameObject = Obj("RecordingPanel", null, false);
        RecordingPanel recorder = Add<RecordingPanel>(recording);
        recorder.RecordingSlider = Obj("RecordingSlider", recording);
        // The recording slider's value is what the show command prints for it.
        Add<UISlider>(recorder.RecordingSlider);
        recorder.RecordingButton = Obj("RecordingButton", recording);

        GameObject inquiry = control.inquiryPanelGameObject = Obj("InquiryPanel", null, false);
        InquiryPanel inquiryPanel = Add<InquiryPanel>(inquiry);
        // These four are built with Obj, so this builder gives them no UIEventListener.
        inquiryPanel.playbackButton = Obj("PlaybackButton", inquiry);
        inquiryPanel.makeButton = Obj("MakeButton", inquiry);
        inquiryPanel.rerecordingButton = Obj("RerecordingButton", inquiry);
        inquiryPanel.reselectExpressionButton = Obj("ReselectExpressionButton", inquiry);

        control.preprocessPanel = Add<PreprocessPanel>(Obj("PreprocessPanel", null, false));
        // Main Camera is a root-level object, not a child of the panel; the second camera sits
        // under the panel.
        control.preprocessPanel.MainCamera = Obj("Main Camera");
        Add<Camera>(control.preprocessPanel.MainCamera);
        Add<Camera>(Obj("PreprocessCamera", control.preprocessPanel.gameObject));
    }
}

/*
 * Builds the rendering scenes: the boy and girl birthday videos under Control4, the face video
 * under Control2, and the two ZALVILIO variants. Each scene starts with the Renderer object and
 * puts its controller on that same object. It then fills the controller's fields from small
 * builders for characters, faces, camera animation, background and template effects. Clip names
 * given to Anim are the names the controllers are told to play, so "Loop", "End" and "CameraEnd"
 * must match on both sides.
 */
using UnityEngine;

public static partial class Scenes
{
    /// <summary>The object that renders for the host: ScreenCapture on the scene material's blank 540x960 texture.</summary>
    static GameObject Renderer()
    {
        GameObject go = Obj("Render");
        Material sceneMat = new Material("SceneMaterial");
        sceneMat.mainTexture = new Texture2D(540, 960);
        Add<ScreenCapture>(go).sceneMat = sceneMat;
        return go;
    }

    /// <summary>
    /// Adds the frame animation of type T to a new face renderer under the character; the face
    /// object starts inactive unless active is true.
    /// </summary>
    static T FaceAnimation<T>(string name, GameObject parent, bool active = false) where T : TextureFrameAnimation
    {
        return Face<SkinnedMeshRenderer>(name, parent, active).gameObject.AddComponent<T>();
    }

    /// <summary>A character with its intro, loop and end clips.</summary>
    static Animation Character(string name, bool active)
    {
        // Anim keeps the first clip it adds as the default, so Character("Boy", …) ends with
        // default clip "Boy_Intro" (10 s) plus "Loop" (1 s) and "End" (2 s) on one Animation.
        GameObject go = Obj(name, null, active);
        Anim(go, 10, name + "_Intro");
        Anim(go, 1, "Loop");
        return Anim(go, 2, "End");
    }

    static Animation CameraAnimation()
    {
        // Default clip "Camera" of 20 s, then "CameraEnd" of 2 s, the name BirthdayScene passes as
        // endCamAniName.
        GameObject go = Obj("CameraAnimation");
        Anim(go, 20, "Camera");
        return Anim(go, 2, "CameraEnd");
    }

    static GameObject SupportingCharacter(string name)
    {
        // Supporting characters start inactive, with one 2 s clip named after the object, which is
        // also its default.
        GameObject go = Obj(name, null, false);
        Anim(go, 2, name);
        return go;
    }

    static RendererFrameAnimation Background()
    {
        RendererFrameAnimation background = Face<MeshRenderer>("Background", null, true).gameObject.AddComponent<RendererFrameAnimation>();
        // Five blank frames at 540 by 960, the same size as the scene material's texture from
        // Renderer.
        background.textures = new Texture2D[5];
        for (int i = 0; i < 5; i++) background.textures[i] = new Texture2D(540, 960);
        return background;
    }

    static ZALVILIO_TVS_Birthday_Template_Special Template(ZALVILIO_TVS_Birthday_Template_Special template)
    {
        // Puts one particle system on a TemplateEffect child of the template's object, so the
        // template's play() starts exactly that system.
        template.particleSystems = new[] { Add<ParticleSystem>(Obj("TemplateEffect", template.gameObject)) };
        return template;
    }

    /// <summary>Birthday_Boy and Birthday_Girl: Control4 with the eight faces, both characters and the template.</summary>
    static void BirthdayScene(Sex sex)
    {
        GameObject render = Renderer();
        Control4 control = Add<Control4>(render);
        control.loopChaAniName = "Loop";
        control.endChaAniName = "End";
        control.endCamAniName = "CameraEnd";
        // Only the character matching the scene's sex starts active; in Birthday_Girl, Girl is
        // active and Boy is built inactive.
        control.characterBoy = Character("Boy", sex == Sex.Boy);
        control.characterGirl = Character("Girl", sex == Sex.Girl);
        // Of the eight faces only the BB face of the active character starts active; the adult,
        // jewel and square faces start inactive.
        control.faceAnimBoy_BB = FaceAnimation<RendererFrameAnimation>("BB_Boy_Face", control.characterBoy.gameObject, sex == Sex.Boy);
        control.faceAnimBoy_Adult = FaceAnimation<RendererFrameAnimation>("Adult_Boy_Face", control.characterBoy.gameObject);
        control.faceAnimBoy_Jewel = FaceAnimation<RendererFrameAnimation>("Jewel_Boy_Face", control.characterBoy.gameObject);
        control.faceAnimBoy_Square = FaceAnimation<RendererFrameAnimation>("Square_Boy_Face", control.characterBoy.gameObject);
        control.faceAnimGirl_BB = FaceAnimation<RendererFrameAnimation>("BB_Girl_Face", control.characterGirl.gameObject, sex == Sex.Girl);
        control.faceAnimGirl_Adult = FaceAnimation<RendererFrameAnimation>("Adult_Girl_Face", control.characterGirl.gameObject);
        control.faceAnimGirl_Jewel = FaceAnimation<RendererFrameAnimation>("Jewel_Girl_Face", control.characterGirl.gameObject);
        control.faceAnimGirl_Square = FaceAnimation<RendererFrameAnimation>("Square_Girl_Face", control.characterGirl.gameObject);
        control.bGAnim = Background();
        control.bg = control.bGAnim.gameObject;
        // BlackCamera is a plain active object; FX starts inactive.
        control.camear = Obj("BlackCamera");
        control.fx = Obj("FX", null, false);
        control.camearAnimation = CameraAnimation();
        // LiPao gets a single 2 s clip of the same name, which is its default.
        control.lipao = Anim(Obj("LiPao"), 2, "LiPao");
        control.peiJueBoy = SupportingCharacter("PeiJueBoy");
        control.peiJueGirl = SupportingCharacter("PeiJueGirl");
        // The scene's own character, face and supporting character, until Control4 picks by LoadLevel.sex.
        bool girl = sex == Sex.Girl;
        control.character = girl ? control.characterGirl : control.characterBoy;
        control.faceAnim = girl ? control.faceAnimGirl_BB : control.faceAnimBoy_BB;
        control.peiJue = girl ? control.peiJueGirl : control.peiJueBoy;
        // Here the template lives on its own Template object, with its effect child under it.
        control.pss = Template(Add<ZALVILIO_TVS_Birthday_Template_Special>(Obj("Template")));
    }

    /// <summary>The face video: Control2 with four faces, a character and the camera animation.</summary>
    static void FaceScene()
    {
        GameObject render = Renderer();
        Control2 control = Add<Control2>(render);
        // The single character is active with default clip "Character_Intro"; only the BB face
        // starts active, and faceAnim starts on it.
        control.character = Character("Character", true);
        control.faceAnimBB = FaceAnimation<RendererFrameAnimation>("BB_Face", control.character.gameObject, true);
        control.faceAnimAdult = FaceAnimation<RendererFrameAnimation>("Adult_Face", control.character.gameObject);
        control.faceAnimJewel = FaceAnimation<RendererFrameAnimation>("Jewel_Face", control.character.gameObject);
        control.faceAnimSquare = FaceAnimation<RendererFrameAnimation>("Square_Face", control.character.gameObject);
        control.faceAnim = control.faceAnimBB;
        control.camear = Obj("BlackCamera");
        control.camearAnimation = CameraAnimation();
    }

    static void ZALVILIOFaces(ZALVILIOController controller)
    {
        // Unlike BirthdayScene, both characters start active and all four faces start inactive;
        // both ZALVILIO controllers share this setup.
        controller.boyOrUnknownCharacter = Character("Boy", true);
        controller.girlCharacter = Character("Girl", true);
        GameObject boy = controller.boyOrUnknownCharacter.gameObject, girl = controller.girlCharacter.gameObject;
        controller.bbFaceAnimation = FaceAnimation<SkinnedMeshRendererFrameAnimation>("BB_Boy_Face", boy);
        controller.adultFaceAnimation = FaceAnimation<SkinnedMeshRendererFrameAnimation>("Adult_Boy_Face", boy);
        controller.girlBbFaceAnimation = FaceAnimation<SkinnedMeshRendererFrameAnimation>("BB_Girl_Face", girl);
        controller.girlAdultFaceAnimation = FaceAnimation<SkinnedMeshRendererFrameAnimation>("Adult_Girl_Face", girl);
    }

    /// <summary>The birthday video through ZALVILIOController_Birthday.</summary>
    static void ZALVILIOBirthdayScene()
    {
        GameObject render = Renderer();
        ZALVILIOController_Birthday controller = Add<ZALVILIOController_Birthday>(render);
        ZALVILIOFaces(controller);
        controller.loopChaAniName = "Loop";
        controller.endChaAniName = "End";
        controller.endCamAniName = "CameraEnd";
        controller.pss = Template(render.GetComponent<ZALVILIO_TVS_Birthday_Template_Special>());
        controller.blackCamera = Obj("BlackCamera");
        controller.mainCamera = CameraAnimation();
        controller.bGAnim = Background();
        controller.bg = controller.bGAnim.gameObject;
        controller.fx = Obj("FX", null, false);
        controller.liPao = Anim(Obj("LiPao"), 2, "LiPao");
        controller.peiJueBoy = SupportingCharacter("PeiJueBoy");
        controller.peiJueGirl = SupportingCharacter("PeiJueGirl");
        // peiJue starts on the boy's supporting character.
        controller.peiJue = controller.peiJueBoy;
    }

    /// <summary>The face video through ZALVILIOController_Face.</summary>
    static void ZALVILIOFaceScene()
    {
        // The face variant gets only the characters, faces and the two cameras; no clip names are
        // set.
        GameObject render = Renderer();
        ZALVILIOController_Face controller = Add<ZALVILIOController_Face>(render);
        ZALVILIOFaces(controller);
        controller.blackCamera = Obj("BlackCamera");
        controller.mainCamera = CameraAnimation();
    }
}

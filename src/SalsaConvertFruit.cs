/*
 * Maps the mouth sprite chosen by Salsa to a vertical texture offset on the mouth mesh every frame
 * while voice input is on. During a preprocessing pass it also appends each applied offset to
 * materialOffseto until recordTime seconds have built up. RepresentControl later replays that list
 * through setMaterialOffset.
 */
using System.Collections.Generic;
using UnityEngine;

public class SalsaConvertFruit : MonoBehaviour
{
    public Renderer mouthPinyinMesh;
    public Material pinyinMouthMaterial;
    public SpriteRenderer spriteRenderer;
    public FruitAnimation fruitAnimation;
    private Vector2 mouthPinyinTiling = Vector2.zero;
    private Vector2 mouthPinyinOffset = Vector2.zero;

    public bool ispreprocessing;
    public float fps = 25;
    private float time;
    public float recordTime = 8;
    private int i;

    public List<float> materialOffseto = new List<float>();

    void Start()
    {

    }

    //Salsa converts to fruit animations
    private void setMouth(string name)
    {
        // Sprite names other than these four set no offset, so they add nothing to
        // materialOffseto.
        if (name == "RestMouth"){
            setMaterialOffset(-0.125f);
        }
        else if (name == "SmallMouth"){
            setMaterialOffset(-0.875f);
        }
        else if (name == "MediumMouth"){
            setMaterialOffset(-0.25f);
        }
        else if (name == "LargeMouth"){
            setMaterialOffset(-0.375f);
        }
    }

    //Set material offset
    public void setMaterialOffset(float offset)
    {
        mouthPinyinOffset.y = offset;
        mouthPinyinMesh.material.mainTextureOffset = mouthPinyinOffset;


        if (ispreprocessing)
        {
            // time grows only on calls made while preprocessing. With the default recordTime of 8,
            // the flag clears itself after about 8 seconds of frame time and time resets to 0 for
            // the next pass.
            time += Time.deltaTime; 
            materialOffseto.Add(offset);


            if (time >= recordTime)
            {
                Debug.Log(time);
                time = 0;
                ispreprocessing = false;
            }
        }
    }

    public void setVoiceInput(bool isVoiceInput)
    {
        fruitAnimation.isVoiceInput = isVoiceInput;
    }

    void Update()
    {
        if (fruitAnimation.isVoiceInput) {
            setMouth(spriteRenderer.sprite.name);
        }
    }
}

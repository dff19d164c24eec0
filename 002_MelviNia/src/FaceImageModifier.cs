/*
 * Lets the player mark the mouth and both eyes on a chosen photo, then turns the photo into a face
 * texture. OnSelectedImage receives the photo from a FaceSelectorController, fits it to the screen
 * and clamps the three draggable markers inside it. MarkerHandLer attaches the drop handler on
 * each press, and OnDragAndDrop clamps the drop and detaches the handler again. On apply, the
 * marker positions become normalized points, and CreateFinalTexture builds a matrix from the
 * gender's base template to the photo. CalcSkinColor samples the area between the eyes through
 * that matrix, and the tinted template is blended over the photo before the result goes back to
 * the controller.
 */
using UnityEngine;
using System.Collections.Generic;

public class FaceImageModifier : MonoBehaviour
{
    public string mouthKey;
    public string rightEyeKey;
    public string leftEyeKey;
    public string assingTextKey;

    /// <summary>
    /// Label key shown whenever no marker is being held, and after every drop or release.
    /// </summary>
    public string allPiecesKey;

    public UIPanel panel;
    public UISSSButton goBackButton;
    public UISSSButton applyImageModifier;
    public SimpleSprite selectedImage;
    public FaceSelectorController controller;
    public UIButton rightEye;
    public UIButton leftEye;
    public UIButton mouth;
    public TalvaniaSpriteText markerName;

    

    /// <summary>
    /// Each template holds a base texture plus its eye and mouth points in 0..1 texture
    /// coordinates; CreateFinalTexture picks one by the captain's gender.
    /// </summary>
    public FaceTextureData femaleBaseTemplate;
    public FaceTextureData maleBaseTemplate;

    /// <summary>
    /// Raises the lower limit for dropped markers only; UpdateMarkersPosition does not apply it.
    /// </summary>
    public float infoBaseHeight;

    /// <summary>
    /// The photo passed to OnSelectedImage; OnApplyButtonPressed puts it into the FaceTextureData
    /// it builds.
    /// </summary>
    public UnityEngine.Texture2D SelectedImage
    {
        get;
        private set;
    }

    void Awake()
    {
        goBackButton.OnPressDelegate = OnCancelButtonPressed;
        applyImageModifier.OnPressDelegate = OnApplyButtonPressed;

        rightEye.AddInputDelegate(MarkerHandLer);
        leftEye.AddInputDelegate(MarkerHandLer);
        mouth.AddInputDelegate(MarkerHandLer);

        // The panel starts hidden, and both cancel and apply dismiss it again.
        panel.Dismiss();

    }

    void OnCancelButtonPressed()
    {
        panel.Dismiss();
        // Returns the player to the album they came from without producing a texture.
        controller.imageSelector.OpenLastSelectedAlbum();
    }

    void OnApplyButtonPressed()
    {
        // The indices below follow GetSelectedPoints' order (mouth, right eye, left eye), so
        // changing one list without the other swaps features.
        List<Vector2> selectedPoints = GetSelectedPoints();

        FaceTextureData data = new FaceTextureData();
        data.texture = SelectedImage;
        data.mouthPos = selectedPoints[0];
        data.rightEyePos = selectedPoints[1];
        data.leftEyePos = selectedPoints[2];

        CreateFinalTexture(data);

    }

    void OnDragAndDrop(EZDragDropParams parameters)
    {
        if(parameters.evt == EZDragDropEvent.Dropped)
        {
            // Marks the drop as handled and detaches this handler, so the next press on a marker
            // has to attach it again in MarkerHandLer.
            parameters.dragObj.DropHandled = true;
            UISSSButton botao = (UISSSButton)parameters.dragObj;
            botao.RemoveDragDropDelegate(OnDragAndDrop);
            // Clamps the marker to the displayed sprite, which is centred on the local origin,
            // with the bottom limit raised by infoBaseHeight; for example, a 576-high image with
            // infoBaseHeight 100 allows y from -188 to 288.
            Vector3 clampedPosition = new Vector3(Mathf.Clamp(parameters.dragObj.transform.localPosition.x, - selectedImage.width / 2.0f, selectedImage.width / 2.0f), Mathf.Clamp(parameters.dragObj.transform.localPosition.y, -selectedImage.height / 2.0f + infoBaseHeight, selectedImage.height / 2.0f), 0f);
            parameters.dragObj.transform.localPosition = clampedPosition;
            markerName.RefreshLocalizatedText(allPiecesKey);
        }
    }

    void MarkerHandLer(ref POINTER_INFO _event)
    {
        // Ignores marker input while Helpers reports another UI touch.
        if(Helpers.HasUITouched)
        {
            return;
        }

        if (_event.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            // Markers are told apart by GameObject name, so the three need distinct names for the
            // right label to show.
            if(_event.targetObj.name == mouth.gameObject.name)
            {
                markerName.RefreshLocalizatedText(mouthKey);
            }
            else if(_event.targetObj.name == leftEye.gameObject.name)
            {
                markerName.RefreshLocalizatedText(leftEyeKey);

            }
            else if(_event.targetObj.name == rightEye.gameObject.name)
            {
                markerName.RefreshLocalizatedText(rightEyeKey);
            }
            // Drag handling is attached only while a marker is pressed, and OnDragAndDrop removes
            // it again on drop.
            UISSSButton botao = (UISSSButton)_event.targetObj;
            botao.AddDragDropDelegate(OnDragAndDrop);

        }
        // Any tap or release, on or off the marker, restores the general instruction label.
        if (_event.evt == POINTER_INFO.INPUT_EVENT.TAP || _event.evt == POINTER_INFO.INPUT_EVENT.RELEASE || _event.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF)
        {
            markerName.RefreshLocalizatedText(allPiecesKey);
        }
    }

    public void OnSelectedImage(FaceSelectorController _controller, Texture2D image)
    {
        markerName.RefreshLocalizatedText(allPiecesKey);
        controller = _controller;

        SelectedImage = image;
        selectedImage.SetTexture(SelectedImage);

        // Works in a virtual screen 768 units high whose width follows the aspect ratio; a
        // 1024x768 screen gives sizeX 1024 and screenRatio 0.75.
        float sizeY = 768.0f;
        float sizeX = Mathf.CeilToInt(sizeY * ((float)Screen.width / (float)Screen.height));

        float texRatio = (float)SelectedImage.height / (float)SelectedImage.width;
        float screenRatio = sizeY / sizeX;

        // Example: a 600x800 photo has texRatio 1.33, which is above 0.75, so it is shown at
        // 576x768.
        if(texRatio > screenRatio) // muito alta
        {
            // A taller photo fits the height 768 and its width follows its own ratio.
            sizeX = sizeY / (float)SelectedImage.height * SelectedImage.width;
        }
        else if(texRatio < screenRatio) // muito larga
        {
            // A wider photo fits the width instead: 1600x900 on a 1024-wide screen gives sizeY
            // 1024/1600*900 = 576. Equal ratios keep the full screen size.
            sizeY = sizeX / (float)SelectedImage.width * SelectedImage.height;
        }

        selectedImage.SetSize(sizeX, sizeY);       
        // Maps the whole texture, not a sub-rectangle, onto the resized sprite.
        selectedImage.SetLowerLeftPixel(0, SelectedImage.height);
        selectedImage.SetPixelDimensions(SelectedImage.width, SelectedImage.height);
        selectedImage.UpdateUVs();

        // The sprite size has just changed, so any marker left outside the new bounds is pulled
        // back in.
        UpdateMarkersPosition();
    }

    /// <summary>
    /// Clamps each marker to plus or minus half the sprite size on both axes.
    /// </summary>
    void UpdateMarkersPosition()
    {
        mouth.transform.localPosition = new Vector3(Mathf.Clamp(mouth.transform.localPosition.x, - selectedImage.width / 2.0f, selectedImage.width / 2.0f), Mathf.Clamp(mouth.transform.localPosition.y, -selectedImage.height / 2.0f, selectedImage.height / 2.0f), 0f);
        leftEye.transform.localPosition = new Vector3(Mathf.Clamp(leftEye.transform.localPosition.x, -selectedImage.width / 2.0f, selectedImage.width / 2.0f), Mathf.Clamp(leftEye.transform.localPosition.y, -selectedImage.height / 2.0f, selectedImage.height / 2.0f), 0f);
        rightEye.transform.localPosition = new Vector3(Mathf.Clamp(rightEye.transform.localPosition.x, -selectedImage.width / 2.0f, selectedImage.width / 2.0f), Mathf.Clamp(rightEye.transform.localPosition.y, -selectedImage.height / 2.0f, selectedImage.height / 2.0f), 0f);
    }

    /// <summary>
    /// Converts marker local positions to 0..1 texture coordinates, treating the sprite as centred
    /// on the origin. The y formula reduces to y/height + 0.5, so a marker at (0, height/4) becomes
    /// (0.5, 0.75).
    /// </summary>
    List<Vector2> GetSelectedPoints()
    {
        return new List<Vector2>()
        {
            new Vector2(mouth.transform.localPosition.x / selectedImage.width + 0.5f, 1f - (mouth.transform.localPosition.y / -selectedImage.height + 0.5f)),
            new Vector2(rightEye.transform.localPosition.x / selectedImage.width + 0.5f, 1f - (rightEye.transform.localPosition.y / -selectedImage.height + 0.5f)),
            new Vector2(leftEye.transform.localPosition.x / selectedImage.width + 0.5f, 1f - (leftEye.transform.localPosition.y / -selectedImage.height + 0.5f)),
        };
    }

    /// <summary>
    /// Estimates skin tone from the photo by sampling the template's area between the eyes; matrix
    /// maps template coordinates to photo coordinates.
    /// </summary>
    Color CalcSkinColor(FaceTextureData baseData, Texture2D selectedTex, Matrix4x4 matrix)
    {
        // The area runs from the left-eye column to the right-eye column, and from 30% to 80% of
        // the way from mouth height up to left-eye height. For a 256x256 template with left eye
        // (0.35,0.6), right eye (0.65,0.6) and mouth (0.5,0.3), this gives x 89..165 and y
        // 99..137. If the right eye lies left of the left eye, no pixels are sampled.
        int xMin = (int)(baseData.leftEyePos.x * baseData.texture.width);
        int xMax = (int)(baseData.rightEyePos.x * baseData.texture.width);
        float eyeDiffY = baseData.leftEyePos.y - baseData.mouthPos.y;
        int yMin = (int)((baseData.mouthPos.y + eyeDiffY * 0.3f) * baseData.texture.height);
        int yMax = (int)((baseData.mouthPos.y + eyeDiffY * 0.8f) * baseData.texture.height);

        UnityLogger.LogS("xMin=" + xMin + ",xMax=" + xMax + ",yMin=" + yMin + ",yMax=" + yMax, MelviNia.Config.SupressedLogConfigKey.CustomFace);

        // GetPixels32 returns rows starting from the bottom, hence the index width*y + x below.
        Color32[] selectedPixels = selectedTex.GetPixels32();

        List<Color> allSkinPixels = new List<Color>();

		for(int i = xMin; i < xMax; ++i)
        {
            for(int j = yMin; j < yMax; ++j)
            {
                // Random.Range with int arguments excludes the upper bound, so about one pixel in
                // ten is sampled and the result varies between runs.
                if(Random.Range(0, 10) == 0)
                {

                    Vector3 pointInBase = new Vector3((float)i / (float)baseData.texture.width, (float)j / (float)baseData.texture.height, 0f);
                    Vector3 pointInSelected = matrix.MultiplyPoint(pointInBase);

                    int x = (int)(pointInSelected.x * selectedTex.width);
                    int y = (int)(pointInSelected.y * selectedTex.height);
                    // Samples that map outside the photo are skipped rather than clamped.
                    if(x < 0 || x >= selectedTex.width || y < 0 || y >= selectedTex.height)
                    {
                        continue;
                    }
                    Color32 skinUnmultipliedColor = selectedPixels[selectedTex.width * y + x];
                    allSkinPixels.Add(Helpers.ConvertColor32IntoColor(skinUnmultipliedColor));
                }
            }
        }

        // Fallback tint when nothing was sampled; the three-argument constructor sets alpha to 1.
        Color skinColor = new Color(1f, 0.7f, 0.3f);


        UnityLogger.LogS("skin color pixels=" + allSkinPixels.Count, MelviNia.Config.SupressedLogConfigKey.CustomFace);
        if(allSkinPixels.Count > 0)
        {
            // Alpha is summed along with the other channels, so after averaging it is forced back
            // to 1.
            skinColor = new Color(0f, 0f, 0f, 0f);

            foreach(Color pixelColor in allSkinPixels)
            {
                skinColor += pixelColor;
            }
            skinColor /= allSkinPixels.Count;
            skinColor.a = 1f;

            // remove extremes
            for(int i = 0; i < allSkinPixels.Count; ++i)
            {
                // Samples whose difference from the first average exceeds 0.1 are dropped, and i--
                // stops the loop from skipping the item that shifts into slot i.
                if(Helpers.GetColorDiffFactor(allSkinPixels[i], skinColor) > 0.1f)
                {
                    allSkinPixels.RemoveAt(i);
                    i--;
                }
            }

            UnityLogger.LogS("skin color pixels after removing extremes=" + allSkinPixels.Count, MelviNia.Config.SupressedLogConfigKey.CustomFace);
            // If every sample was rejected as an outlier, the first average is kept.
            if(allSkinPixels.Count > 0)
            {
                skinColor = new Color(0f, 0f, 0f, 0f);

                foreach(Color pixelColor in allSkinPixels)
                {
                    skinColor += pixelColor;
                }
                skinColor /= allSkinPixels.Count;
                skinColor.a = 1f;
            }

            return skinColor;
        }

        Debug.LogWarning("No pixels available to calculate skin color. Returning default color");
        return skinColor;
    }

    void CreateFinalTexture(FaceTextureData selectedData)
    {
        // Orders the eyes first, because the rotation angle and both scale distances rely on the
        // left-to-right eye vector.
        selectedData.CorrectLeftRightEye();

        // Any gender other than Female uses the male template.
        FaceTextureData baseData = (MainMenuManager.Instance.Avatars.Captain.AvatarInfo.Gender == GenderType.Female ? femaleBaseTemplate : maleBaseTemplate);

        // translation
        Vector3 translation = new Vector3(-selectedData.leftEyePos.x, -selectedData.leftEyePos.y, 0.0f);

        // rotation
        float angle = Helpers.GetAngleBetweenVectors(new Vector3(1.0f, 0f, 0f), selectedData.rightEyePos - selectedData.leftEyePos);
        Quaternion rotation = Quaternion.AngleAxis(angle, new Vector3(0f, 0f, 1f));

        // scale
        float eyeDistBase = Vector2.Distance(baseData.leftEyePos, baseData.rightEyePos);
        float eyeDistSelected = Vector2.Distance(selectedData.leftEyePos, selectedData.rightEyePos);
        Vector2 eyesPosBase = (baseData.leftEyePos + baseData.rightEyePos) / 2.0f;
        float eyeMouthDistBase = Vector2.Distance(eyesPosBase, baseData.mouthPos);
        Vector2 eyesPosSelected = (selectedData.leftEyePos + selectedData.rightEyePos) / 2.0f;
        float eyeMouthDistSelected = Vector2.Distance(eyesPosSelected, selectedData.mouthPos);
        // Scale is the ratio of template to photo distances: eye to eye on x, eye midpoint to
        // mouth on y. Template eyes 0.3 apart and photo eyes 0.15 apart give an x scale of 2.
        // Photo eyes on the same point, or a mouth on the eye midpoint, divide by zero.
        Vector3 scale = new Vector3(eyeDistBase / eyeDistSelected, eyeMouthDistBase / eyeMouthDistSelected, 1f);

        Matrix4x4 matrix = Matrix4x4.TRS(translation, rotation, scale);

        // TRS applies scale, then rotation, then translation, so the translation alone does not
        // line up the eyes. Adding partialTranslation makes the composed matrix send the photo's
        // left eye s to the template's left eye: s + partial + translation = partial, and TRS maps
        // partial to the template eye.
        Vector3 partialTranslation = matrix.inverse.MultiplyPoint(new Vector3(baseData.leftEyePos.x, baseData.leftEyePos.y, 0f));
        Matrix4x4 correctTranslation = Matrix4x4.TRS(partialTranslation + translation, Quaternion.identity, new Vector3(1f, 1f, 1f));

        Matrix4x4 final = matrix * correctTranslation;
        // Inverted so that it maps template coordinates to photo coordinates, the direction both
        // the skin sampling and the pixel loop need.
        final = final.inverse;

        Color skinColor = CalcSkinColor(baseData, selectedData.texture, final);

        // Instantiate works on a copy, so the template asset's own pixels are not overwritten.
        Texture2D finalTexture = (Texture2D)Object.Instantiate(baseData.texture);

        // Template pixels are read from this snapshot while SetPixel writes to the copy, so
        // earlier writes do not affect later reads.
        Color32[] finalPixels = finalTexture.GetPixels32();

        for(int i = 0; i < finalTexture.width; ++i)
        {
            for(int j = 0; j < finalTexture.height; ++j)
            {
                Vector3 basePosition = new Vector3((float)i / (float)baseData.texture.width, (float)j / (float)baseData.texture.height, 0f);
                Vector3 selectedPosition = final.MultiplyPoint(basePosition);

                // get color from selected texture
                Color selectedColor = selectedData.texture.GetPixelBilinear(selectedPosition.x, selectedPosition.y);

                // get color from base texture
                Color32 baseUnmultipliedColor = finalPixels[finalTexture.width * j + i];
                Color baseColor = Helpers.ConvertColor32IntoColor(baseUnmultipliedColor);
                // Tints the template by the skin colour; skinColor.a is 1, so the template's own
                // alpha survives the multiply.
                baseColor *= skinColor;
                // Template alpha is the blend weight: alpha 1 keeps the tinted template, alpha 0
                // shows the photo, and 0.25 gives 25% template plus 75% photo.
                Color mixedColor = baseColor * baseColor.a + selectedColor * (1f - baseColor.a);
                mixedColor.a = 1f;

                finalTexture.SetPixel(i, j, mixedColor);
            }
        }
            
        // Uploads the SetPixel changes and regenerates mipmaps; without Apply they would not
        // appear.
        finalTexture.Apply(true);

        // Hands the texture and the skin colour to the controller, then hides the editor.
        controller.SetCustomFace(finalTexture, skinColor);
        panel.Dismiss();
    }

}

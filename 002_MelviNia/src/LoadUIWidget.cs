/*
 * Shows a spinning loader. The StartLoader setter turns the camera, graphics, text and image on or
 * off together. Update spins the graphics while the loader is active and hides the image
 * otherwise. Awake starts the loader hidden.
 */
using UnityEngine;

public class LoadUIWidget : MonoBehaviour
{
  public GameObject loaderGraphics;
  public GameObject loaderText;
  public Camera cam;
  public GUITexture img;
  public float speed = 200;  
  
  private bool startLoader = true;
  
  public bool StartLoader{set{
    startLoader = value;
    cam.enabled = value;
    
    loaderGraphics.SetActive(value);
    loaderText.SetActive(value);
    img.gameObject.SetActive(value);    
   }}

  // Use this for initialization
  void Awake()
  {
    startLoader = false;
    
    loaderGraphics.SetActive(false);
    loaderText.SetActive(false);
  }

  // Update is called once per frame
  void Update()
  {
    if(startLoader)
    {
      if(cam != null)
      {
        cam.enabled = true;
      }
      // Multiplying by deltaTime makes speed a rate in degrees per second, so at 200 one full turn
      // takes 1.8 s whatever the frame rate.
      loaderGraphics.transform.Rotate(Vector3.forward * -1 * (Time.deltaTime * speed));
    }
    else
    {
      img.gameObject.SetActive(false);
    }
  }
	
}

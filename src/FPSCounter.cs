/*
 * Shows frames per second: OnRenderImage counts each rendered frame and passes the image through
 * unchanged, while a coroutine divides that count by the time since its last run, about once a
 * second, then resets it.
 */
using UnityEngine;
using System.Collections;

public class FPSCounter : MonoBehaviour {
    
    public int frameCount;
    
    public GUIText fpsText;
 
    private float time;
    
    // Use this for initialization
    void Start () {
        fpsText.text = "FPS 0";
        time = Time.time;
        frameCount = 0;
        StartCoroutine(FPSUpdate());
    }

    IEnumerator FPSUpdate() {
        while(true) {
            float timeDelta = Time.time - time;
            time = Time.time;
            
            // The first pass runs inside Start with no time elapsed, so the zero check shows 0;
            // later, 58 frames over 1.02 seconds shows 56.
            int fps = timeDelta > 0f ? (int)(frameCount / timeDelta) : 0;
            frameCount = 0;
            
            fpsText.text = "FPS " + fps; 
            
            yield return new WaitForSeconds(1f);
        }    
    }
    
    void OnRenderImage(RenderTexture src, RenderTexture dst ) {
        frameCount ++; 
        Graphics.Blit(src, dst);     
    }
}

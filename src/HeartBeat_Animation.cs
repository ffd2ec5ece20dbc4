/*
 * Plays a chest rise-and-fall sprite loop every 1.5 s. Frames 1–5 load forward, then back, from a
 * Resources path built from chest_loc1, MyConstants.CHAR_NO, chest_loc2 and the frame number.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HeartBeat_Animation : MonoBehaviour
{
    Image chest_img;

    public string chest_loc1;
    public string chest_loc2;

    void Start()
    {
        chest_img = gameObject.GetComponent<Image>();
        InvokeRepeating("ChestAnimation", 0.3f ,1.5f);
    }

    public void ChestAnimation()
    {
        StartCoroutine("ChestAnimation_New");        
    }

    IEnumerator ChestAnimation_New()
    {
        
        // One cycle lasts 0.5 + 0.3 + 0.5 = 1.3 s, less than the 1.5 s repeat, so cycles do not
        // overlap.
        for (int i = 1; i < 6; i++)
        {
            chest_img.sprite = Resources.Load<Sprite>(chest_loc1 + MyConstants.CHAR_NO + chest_loc2 + i);
            chest_img.enabled = true;
            yield return new WaitForSeconds(0.1f);
        }

        yield return new WaitForSeconds(0.3f);

        for (int i = 5; i > 0; i--)
        {
            chest_img.sprite = Resources.Load<Sprite>(chest_loc1 + MyConstants.CHAR_NO + chest_loc2 + i);
            chest_img.enabled = true;
            yield return new WaitForSeconds(0.1f);
        }
    }    
}

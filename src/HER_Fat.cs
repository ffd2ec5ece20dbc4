/*
 * Fades the fat image while the laser object overlaps it, then reports removal, hides the hint and
 * shows a particle effect.
 */
using UnityEngine;
using UnityEngine.UI;

public class HER_Fat : MonoBehaviour
{
    public GameObject   hint;
    public Image        imgOfFat;
    private bool        isDone;
    public GameObject   particle;
    private SoundController _sc;
    private float alpha = 1;

    // Use this for initialization
    void Start()
    {
        _sc = FindObjectOfType<SoundController>();
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.gameObject.name == "LaserFatBurner" && !isDone)
        {
            imgOfFat.CrossFadeAlpha(alpha, 0.2f, true);
            // Alpha drops 0.01 per overlapping physics step, so about 91 steps pass before it
            // falls below 0.1; the fade target lags one step behind.
            alpha -= 0.01f;
            if (alpha < 0.1f)
            {
                isDone = true;
                other.SendMessage("FatRemoved");
                hint.SetActive(false);
                particle.SetActive(true);
                _sc.particlesEffect();
            }
        }
    }
}

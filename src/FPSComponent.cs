/*
 * Counts frames per second. Update adds one to a counter each frame. A coroutine started in Start
 * writes that count to the first label once a second and then resets it to zero, so 60 frames in a
 * second shows "60".
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class FPSComponent : MonoBehaviour
{
    public Text testText1;
    public Text testText2;

    private int count;

    private void Start()
    {
        this.StartCoroutine(this.counterFPS());
    }

    private IEnumerator counterFPS()
    {
        while (true)
        {
            // WaitForSeconds runs on scaled time, so lowering Time.timeScale stretches the
            // counting window and inflates the shown number.
            yield return new WaitForSeconds(1f);
            this.updateTestUI();
            this.count = 0;
        }
    }

    private void Update()
    {
        this.count++;
    }

    private void OnApplicationQuit()
    {
        this.StopAllCoroutines();
    }

    private void updateTestUI()
    {
        testText1.text = count.ToString();
    }
}

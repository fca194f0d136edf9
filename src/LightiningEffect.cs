using UnityEngine;
using VisualizerStudio.ComponentModel;
using VisualizerStudio;
public  class LightiningEffect : MonoBehaviour
{
    //local fields for lighning objects
    [SerializeField]
    private GameObject Lightining_01;
    [SerializeField]
    private GameObject Lightining_02;
    [SerializeField]
    private GameObject Lightining_03;
    [SerializeField]
    private GameObject Lightining_04;
    [SerializeField]
    private GameObject Lightining_05;
    private Color currentColor;
    /// <summary>
    /// Index of the next bolt to play, 1 to 5 between calls.
    /// </summary>
    private int currentLighting = 1;
    // Use this for initialization
    void Start ()
    {
        //hidde at following start
        this.gameObject.SetActive(false);
    }
    // Update is called once per frame
    void Update ()
    {
    }
    public void AnimateAllGroup(Color lightColor)
    {
        // Stored because the delayed steps read it. Only its red, green and blue are used; each
        // bolt sets its own alpha.
        currentColor = lightColor;
        //a call during a running sequence restarts it from the first bolt
        CancelInvoke("AnimateNextLightning");
        currentLighting = 1;
        AnimateNextLightning();
        //show UI once lighning effect will start
        gameObject.SetActive(true);
    }
    private void AnimateNextLightning()
    {
        // Bolt n gets alpha 0.5 + 0.1n, so 0.6 for the first up to 1 for the fifth. Odd bolts play
        // clip lightining_1 and even ones lightining_2.
        switch (currentLighting)
        {
        case 1:
            //animate first lighning and apply its alpha value
            Lightining_01.GetComponent<tk2dSpriteAnimator>().Play("lightining_1");
            Lightining_01.GetComponent<tk2dBaseSprite>().color = new Color(currentColor.r,currentColor.g,currentColor.b,0.6f);
            break;
        case 2:
            Lightining_02.GetComponent<tk2dSpriteAnimator>().Play("lightining_2");
            Lightining_02.GetComponent<tk2dBaseSprite>().color = new Color(currentColor.r, currentColor.g, currentColor.b, 0.7f);
            break;
        case 3:
            Lightining_03.GetComponent<tk2dSpriteAnimator>().Play("lightining_1");
            Lightining_03.GetComponent<tk2dBaseSprite>().color = new Color(currentColor.r, currentColor.g, currentColor.b, 0.8f);
            break;
        case 4:
            Lightining_04.GetComponent<tk2dSpriteAnimator>().Play("lightining_2");
            Lightining_04.GetComponent<tk2dBaseSprite>().color = new Color(currentColor.r, currentColor.g, currentColor.b, 0.9f);
            break;
        case 5:
            Lightining_05.GetComponent<tk2dSpriteAnimator>().Play("lightining_1");
            Lightining_05.GetComponent<tk2dBaseSprite>().color = new Color(currentColor.r, currentColor.g, currentColor.b, 1);
            break;
        }
        currentLighting++;
        if ( currentLighting < 6)//yes animation second has to go on after every 0.15f seconds
        {
            // The method is named by string, so renaming it stops the chain without a compile
            // error. Bolt 1 plays at once and bolt 5 at 0.6 s (4 × 0.15).
            Invoke("AnimateNextLightning", 0.15f);// due to recursion every 0.15f its continue the effect upto five iteration and goes to else block in its next iteration
        }
        else//no: reset so the effect starts again from the first lightning
        {
            currentLighting = 1;
        }
    }
}

/*
 * Places and sizes a water splash effect. Active moves the object to posX at height 0, scales it,
 * fires the "Blast" animator trigger, scales the particle settings by the same factor and restarts
 * the main effect.
 */
using UnityEngine;

public class WaterBlastController : MonoBehaviour {

    public ParticleSystem effect;
    public ParticleSystem flyLeft;
    public ParticleSystem flyRight;

    public void Active(float posX ,float scale)
    {
        

        this.gameObject.transform.position = new Vector3(posX, 0, 0);
        this.gameObject.transform.localScale = new Vector3(scale, scale, 1);
        this.gameObject.GetComponent<Animator>().SetTrigger("Blast");

        // Module structs write through to their particle system, so changes made via these locals
        // take effect; a scale of 2 gives radius 4 and sizes 1 to 3.
        var shape = effect.shape;
        shape.radius = 2.0f*scale;

        var main = effect.main;
        main.startSize = new ParticleSystem.MinMaxCurve(0.5f*scale, 1.5f*scale);

        var flyLeftMain = flyLeft.main;
        flyLeftMain.startSize = new ParticleSystem.MinMaxCurve(0.1f*scale,0.3f*scale);
        flyLeftMain.startLifetime = new ParticleSystem.MinMaxCurve(1.0f*scale);

        var flyRightMain = flyRight.main;
        flyRightMain.startSize = new ParticleSystem.MinMaxCurve(0.1f*scale, 0.3f*scale);
        flyRightMain.startLifetime = new ParticleSystem.MinMaxCurve(1.0f*scale);

        effect.time = 0;
        effect.Play();
    }
	
};

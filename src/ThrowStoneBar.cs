/*
 * Animates a power bar that swings between minValue and maxValue at VelocidadCrecimiento per
 * second. The current value drives both this object's vertical scale and the bar material's
 * horizontal texture scale. The bar freezes while the linked event reports a throw.
 */
using UnityEngine;

public class ThrowStoneBar : MonoBehaviour {
    private float _tamActual;

    public ThrowStonesEvent throwStonesEventScript;
    public GameObject Barra;
    public float VelocidadCrecimiento=0.1f;
    [Range(0, 1)]public float minValue = 0.1f;
    [Range(0, 1)]public float maxValue = 1f;

    private bool aumentando = true;
    void OnEnable()
    {
        aumentando = true;
    }

    void Update()
    {
        if(throwStonesEventScript.isThrowing)
            return;

        if (aumentando)
        {
            // MoveTowards never overshoots, so maxValue is reached exactly; at a speed of 0.1, a
            // swing from 0.1 to 1 takes 9 seconds.
            _tamActual = Mathf.MoveTowards(_tamActual, this.maxValue, VelocidadCrecimiento*Time.deltaTime);
            Barra.GetComponent<Renderer>().material.mainTextureScale = new Vector3(_tamActual, 1, 1);
            transform.localScale = new Vector3(1,_tamActual,1);
         
            if(_tamActual >= this.maxValue)
                aumentando = false;
        }
        else
        {
            _tamActual = Mathf.MoveTowards(_tamActual, this.minValue, VelocidadCrecimiento*Time.deltaTime);
            Barra.GetComponent<Renderer>().material.mainTextureScale = new Vector3(_tamActual, 1, 1);
            transform.localScale = new Vector3(1, _tamActual, 1);
            if(_tamActual<=this.minValue)
                aumentando = true;
        }
    }
}

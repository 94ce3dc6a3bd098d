/*
 * Loads the company scene in the background while spinning a loading image, and holds activation
 * until CargaRetardada is called.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadCompany : MonoBehaviour
{
    AsyncOperation operation;
    public GameObject _loading;
    public float rotateSpeed = 80f;

    Vector3 vectorForward = Vector3.forward;

    void Start()
    {
        StartCoroutine(Rotar());
        operation = SceneManager.LoadSceneAsync("company");
        // With activation off, the load stops short of switching scenes, so the spinner keeps
        // turning until CargaRetardada allows activation.
        operation.allowSceneActivation = false;
    }

    IEnumerator Rotar()
    {
        while(true)
        {
            _loading.transform.Rotate(vectorForward * Time.deltaTime * rotateSpeed);
            yield return null;
        }
    }

    public void CargaRetardada()
    {
        operation.allowSceneActivation = true;
    }

}

using UnityEngine;
using UnityEngine.UI;
public class BonusTextScript : MonoBehaviour
{
    TextMesh txt;

    // Use this for initialization
    void Start()
    {
        txt = GetComponent<TextMesh>();
        transform.LookAt(Camera.main.transform);
        transform.Rotate(new Vector3(0, 180, 0));
    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(Vector3.forward * Time.deltaTime * -3);
        txt.color = new Color(1, 1, 1, txt.color.a - Time.deltaTime * 0.3f);
    }
}

/*
 * Keeps this object vertically halfway between its local zero and the lower tire's local height.
 */
using UnityEngine;

public class TireScript : MonoBehaviour
{
    public GameObject UpperTire;
    public GameObject LowerTire;
	void Start()
    {
        
    }

    void LateUpdate()
    {
        transform.localPosition = new Vector3(transform.localPosition.x, LowerTire.transform.localPosition.y / 2, transform.localPosition.z);
     }
}

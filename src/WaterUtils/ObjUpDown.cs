/*
 * Bobs an object up and down by one unit around its starting position, following a sine of elapsed
 * time. A random start phase keeps separate objects out of step.
 */
using UnityEngine;

namespace WaterUtils
{
  public class ObjUpDown : MonoBehaviour
  {

    Vector3 defPos;
    float timer;

          void Start () {
                  defPos = transform.position;
                  timer = Random.value * 10f;
          }
	
          void Update () {
                  timer += Time.deltaTime;

                  transform.position = defPos + Vector3.up * Mathf.Sin(timer);
          }
  }
}

/*
 * Floats its object upward at speed units per second and destroys it once lifetime runs out.
 */
using UnityEngine;

public class PlusLogic : MonoBehaviour
{

    [SerializeField] private float lifetime;
    [SerializeField] private float speed;

    private void FixedUpdate()
    {
        transform.position += Vector3.up * speed * Time.deltaTime;

        lifetime -= Time.deltaTime;
        if (lifetime < 0)
        {
            Destroy(gameObject);
        }
    }
}

/*
 * Records which RouteCar last touched the trigger while the run is active. There is no finished
 * flag, so each new car contact replaces Car until Reset clears both fields.
 */
using UnityEngine;

public class TouchCheck : MonoBehaviour
{
    public bool IsTouch = false;
    public RouteCar Car;
    private void OnTriggerEnter(Collider other)
    {

        if (!PltManager.I.IsRun)
            return;
        if (other.gameObject.layer == LayerMask.NameToLayer("car"))
        {
            Car = other.transform.parent.GetComponent<RouteCar>();
            IsTouch = true;
        }
    }

    public void Reset()
    {
        IsTouch = false;
        Car = null;
    }
}

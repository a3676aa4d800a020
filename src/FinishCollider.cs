using UnityEngine;

//
// finish logic and collider representation for race game
//
public class FinishCollider : MonoBehaviour 
{
    public GameObject finishMessageReceiver = null;
    public string vehicleColliderGOTag = "Vehicle";


	
    void OnTriggerEnter(Collider other)
    {
		// Without a receiver, every finish crossing is logged and ignored.
		if (finishMessageReceiver == null)
        {
            Debug.LogError("There is no finish message receiver");
            return;
        }
	
		// if it's a vehicle, let the receiver handle the finish
        if(other.gameObject.CompareTag(vehicleColliderGOTag))
        {  
			//message for receiver in form:
			//FinishCollider.OnFinishColliderCollision (other gameObject)
			finishMessageReceiver.SendMessage("OnFinishColliderCollision", other.gameObject, SendMessageOptions.RequireReceiver);
        }
    }
}

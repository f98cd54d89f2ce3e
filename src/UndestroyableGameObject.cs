using UnityEngine;

/*  Objet a mettre en debut de scene
 *  Ne jamais supprimer ce script.
 */
public class UndestroyableGameObject : MonoBehaviour
{
    private static GameObject myGameObject = null;
	// Use this for initialization
	void Start () {
	
	}

    public static UndestroyableGameObject GetUndestroyableGameObject()
    {
        // The shared object is created once, on the first call.
        if (myGameObject == null)
        {
            myGameObject = new GameObject();
            myGameObject.name = "UndestroyableGameObject";
            DontDestroyOnLoad(myGameObject);
        }
        // Each call adds another component to the shared object, which survives scene loads.
        return myGameObject.AddComponent<UndestroyableGameObject>();
    }


}

/*
 * Gives lazy static access to one component of type T. The first read finds an existing T in the
 * scene; failing that, it creates a GameObject named after the type with "SingleObj" appended and
 * adds T to it. Later reads return the cached instance.
 */
using UnityEngine;

public class SingletonOBJ<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;
    

    public static T _instence
    {
        get
        {
            // Because T is a MonoBehaviour, this uses Unity's null comparison, which also treats a
            // destroyed component as null, so it is looked up or created again.
            if (null == instance)
            {
                instance = GameObject.FindObjectOfType<T>();

                if (null == instance)
                {
                    GameObject container = new GameObject();
                    instance = container.AddComponent<T>();
                    container.name = typeof(T) + "SingleObj";


                    
                }
            }
            return instance;
        }
    }
}

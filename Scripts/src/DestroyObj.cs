using UnityEngine;

/// <summary>
/// Destroys this object on the first frame the timer reaches zero or less.
/// </summary>
public class DestroyObj : MonoBehaviour {
    public float timer = 0.5f;


    // Use this for initialization
    void Start () {
    }
    
    // Update is called once per frame
    void Update () {

        timer -= Time.deltaTime;
        if(timer <= 0){
            Destroy(gameObject);
        }
    }
}

/*
 * Recolors one material slot of targetRenderer from a seat's share of all seats, read from a
 * two-element array holding seat number then seat count.
 */
using UnityEngine;

public class ChooseSeatColor : MonoBehaviour {
    public Material[] materials;
    public MeshRenderer targetRenderer;
    public int materialIndex;

    public void clonedInstance(int[] p){
        int num = p[0];
        int count = p[1];
        Debug.Log(num + " " + count);
        chooseColor(targetRenderer, num, count);
    }

    void chooseColor(MeshRenderer renderer, int seatNum, int seatCount){
        // Seat 3 of 8 with 4 materials gives floor(0.375 * 4) = 1; seatNum must stay below
        // seatCount to keep the index inside the array.
        Material chosen = materials[(int)Mathf.Floor(((float)seatNum / seatCount) * materials.Length)];
        Material[] unifiedMats = targetRenderer.sharedMaterials;
        unifiedMats[materialIndex] = chosen;
        // sharedMaterials hands back an array copy, so the edited array has to be assigned back to
        // take effect.
        targetRenderer.sharedMaterials = unifiedMats;
        
    }
}

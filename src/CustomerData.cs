/*
 * Singleton that holds a patience value for each index 0 to 24, filled with fixed values when the
 * singleton wakes.
 */
using UnityEngine;

public class CustomerData : SingletonMonoBehaviour <CustomerData> {
    public float[] customerPatience;
    
    private void AwakeSingleton()
    {
        InitializeArrays();
    }

    void InitializeArrays()
    {
        // The array always has 25 entries. Most are 50; index 9 is 40, index 10 is 60, 11 and 12
        // are 90, and 13 and 14 are 100.
        customerPatience = new float[25];
        customerPatience[0] = 50f;
        customerPatience[1] = 50f;
        customerPatience[2] = 50f;
        customerPatience[3] = 50f;
        customerPatience[4] = 50f;
        customerPatience[5] = 50f;
        customerPatience[6] = 50f;
        customerPatience[7] = 50f;
        customerPatience[8] = 50f;
        customerPatience[9] = 40f;
        customerPatience[10] = 60f;
        customerPatience[11] = 90f;
        customerPatience[12] = 90f;
        customerPatience[13] = 100f;
        customerPatience[14] = 100f;
        customerPatience[15] = 50f;
        customerPatience[16] = 50f;
        customerPatience[17] = 50f;
        customerPatience[18] = 50f;
        customerPatience[19] = 50f;
        customerPatience[20] = 50f;
        customerPatience[21] = 50f;
        customerPatience[22] = 50f;
        customerPatience[23] = 50f;
        customerPatience[24] = 50f;
    }
}

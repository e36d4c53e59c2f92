/// <summary>
/// Shows only the object at index n - 2, so n = 3 shows index 1; other values hide all.
/// </summary>
public class ScoreMultiplierNumber : UnityEngine.MonoBehaviour
{
    [UnityEngine.SerializeField]
    private UnityEngine.GameObject[] numbers = null;

    public void SetNumber(int n)
    {
        var index = n - 2;
        for (int i = 0; i < numbers.Length; ++i)
        {
            numbers[i].SetActive(i == index);
        }
    }
}

/*
 * Fills the attached Text with the string ReadAssetData returns for textID, on Start and on each
 * enable. The static Instances property points at whichever instance ran either method most
 * recently.
 */
using UnityEngine;
using UnityEngine.UI;
public class TextlanguageSet : MonoBehaviour
{
    public string textID;
    static TextlanguageSet instances;
    public static TextlanguageSet Instances
    {
        get
        {
            return instances;
        }
    }
    void Start()
    {
        instances = this;
        SetTextLanguage();
    }
    void OnEnable()
    {
        instances = this;
        SetTextLanguage();
    }
    void Update()
    {
		
	}
    public void SetTextLanguage()
    {
        GetComponent<Text>().text = ReadAssetData.Instances.GetDataByTextID(textID);
    }
}

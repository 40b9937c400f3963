using UnityEngine;
using UnityEngine.UI;

// Colours the Image on its GameObject by superpower
public class ColorBySuperPower : MonoBehaviour
{
    public Color m_ColorUS = Color.blue;
    public Color m_ColorUSSR = Color.red;

    public void Colorize(bool bUS)
    {
        GetComponent<Image>().color = bUS ? m_ColorUS : m_ColorUSSR;
    }
}

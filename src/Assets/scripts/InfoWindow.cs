using UnityEngine;
using TMPro;
using Reactor;

/// <summary>
/// Single floating window that shows either the PA layout or the generator layout, never both.
/// </summary>
public class InfoWindow : MonoBehaviour
{
    public static InfoWindow Instance;

    //Posições possíveis para a janela.
    public GameObject infoWindowCanvas;

    //Tipos de janela.
    public GameObject ppWindow;
    public GameObject genWindow;

    //Textos da janela de PA.
    public TextMeshProUGUI ppTitleTxt, ppProducesTxt, ppConGenTxt, ppGenEffTxt;

    //Textos da janela de gerador.
    public TextMeshProUGUI genTitleTxt, genEffTxt, genConPPTxt;

	void Awake()
	{
		// The last instance to awake becomes the one callers reach through Instance.
		Instance = this;
	}

    //Método para mostrar janela de PA.
    public void ShowPPWindow(string title, double production, double connectedGen, double genEffectiveness, Vector2 windowPosition)
    {
        //Atribuindo valores nos textos.
        ppTitleTxt.text = title;
        // Both the production and effectiveness values go through the same number formatting as
        // the rest of the GUI.
        ppProducesTxt.text = Reactor.GUI.Instance.IntegerSystem(production, true);
        ppConGenTxt.text = connectedGen.ToString();
        ppGenEffTxt.text = Reactor.GUI.Instance.IntegerSystem(genEffectiveness, true);

		//Atribuindo a posição da janela.
        infoWindowCanvas.transform.position = windowPosition + new Vector2(0f, 60f);

		//Mostrando a janela com o layout de PA.
		infoWindowCanvas.SetActive(true);
        // Exactly one layout is active at a time; ShowGenWindow mirrors this.
        ppWindow.SetActive(true);
        genWindow.SetActive(false);

    }

    public void ShowGenWindow(string title, double effectiveness, double connectedPP, Vector2 windowPosition)
    {
        //Atribuindo valores nos textos.
        genTitleTxt.text = title;
        genEffTxt.text = Reactor.GUI.Instance.IntegerSystem(effectiveness, true);
        genConPPTxt.text = connectedPP.ToString();

		//Atribuindo a posição da janela.
		infoWindowCanvas.transform.position = windowPosition + new Vector2(0f, 60f);

		//Mostrando a janela com o layout de gerador.
		infoWindowCanvas.SetActive(true);
        ppWindow.SetActive(false);
        genWindow.SetActive(true);
    }

    public void HideWindow()
    {
        infoWindowCanvas.SetActive(false);
    }

}

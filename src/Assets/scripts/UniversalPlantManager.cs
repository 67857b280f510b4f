using UnityEngine;
using System.Collections.Generic;
using Reactor;
using GUI = Reactor.GUI;

/// <summary>
/// Tracks the up to four generators directly beside a plant and their combined heat conversion. It
/// removes the plant when none remain.
/// </summary>
public class UniversalPlantManager : MonoBehaviour
{

    public List<GameObject> generators; // lista wszystkich generatorow elektrowni uniwersalnej w ory zgodnym do ruchu wskazowek zegara

    public GameObject explosion;

    public int generatorsAmount; // ilosc generatorow podpietych do elektrowni

    private List<double> genEffectiveness; // lista efektywnosci generatorow w ory zgodnym do ruchu wskazowek zegara

    public double sumEffectiveness; // suma efektywnosci wszystkich generatorow

    void Start ()
    {
        // Four fixed slots by index: 0 right, 1 left, 2 up, 3 down.
        generators = new List<GameObject>() {null, null, null, null};
        genEffectiveness = new List<double>() {0, 0, 0, 0};
        CheckPositions();
    }

    public void CheckPositions()
    {
        // wyliczenie pozycji (w BuildingSystemie wszystko przemnozone przez 1.6)
        int posX = ((int)transform.position.x + 16) / 32;
        // The world coordinate is truncated to int, then snapped to a 32-unit cell: x = 47 gives
        // 63 / 32 = 1, x = 64 gives 2.
        int posY = ((int)transform.position.y + 16) / 32;

        // Every slot is cleared before the scan so removed generators drop out.
        generatorsAmount = 0;
        for (int i = 0; i < 4; i++)
        {
            generators[i] = null;
            genEffectiveness[i] = 0;
        }

        // sprawdzenie generatorow na pozycjach (+1,0) (-1,0) (0,+1) (0,-1) w ten sposob zaczynajac od generatora po prawej czeksujac w ory zgodnym do ruchu wskazowek zegara
        // dodanie generatora do listy, jak go brak to wyglada to tak <null>
        if (BuildingSystem.Instance.buildingsPos[new Vector2(posX + 1, posY)] != null && BuildingSystem.Instance.buildingsPos[new Vector2(posX + 1, posY)].CompareTag("Generator"))
        {
            // Only buildings tagged "Generator" fill a slot.
            generators[0] = BuildingSystem.Instance.buildingsPos[new Vector2(posX + 1, posY)].gameObject;
            // Component.name is the GameObject name, so the switch matches the instantiated clone
            // names.
            CheckGeneratorType(generators[0].GetComponent<Generator1>().name, 0);
        }
        if (BuildingSystem.Instance.buildingsPos[new Vector2(posX - 1, posY)] != null && BuildingSystem.Instance.buildingsPos[new Vector2(posX - 1, posY)].CompareTag("Generator"))
        {
            generators[1] = BuildingSystem.Instance.buildingsPos[new Vector2(posX - 1, posY)].gameObject;
            CheckGeneratorType(generators[1].GetComponent<Generator1>().name, 1);
        }
        if (BuildingSystem.Instance.buildingsPos[new Vector2(posX, posY + 1)] != null && BuildingSystem.Instance.buildingsPos[new Vector2(posX, posY + 1)].CompareTag("Generator"))
        {
            generators[2] = BuildingSystem.Instance.buildingsPos[new Vector2(posX, posY + 1)].gameObject;
            CheckGeneratorType(generators[2].GetComponent<Generator1>().name, 2);
        }
        if (BuildingSystem.Instance.buildingsPos[new Vector2(posX, posY - 1)] != null && BuildingSystem.Instance.buildingsPos[new Vector2(posX, posY - 1)].CompareTag("Generator"))
        {
            generators[3] = BuildingSystem.Instance.buildingsPos[new Vector2(posX, posY - 1)].gameObject;
            CheckGeneratorType(generators[3].GetComponent<Generator1>().name, 3);
        }

        // suma efektywnosci wszystkich generatorow
        sumEffectiveness = genEffectiveness[0] + genEffectiveness[1] + genEffectiveness[2] + genEffectiveness[3];

        // dla kazdego elementu sprawdzenie czy nie jest rowny <null> i zliczenie tego czy tam nie ma nic
        foreach (var g in generators)
        {
            // A generator whose name matches no case still counts here but adds 0 effectiveness.
            if (g != null)
            {
                generatorsAmount++;
            }
        }

        // jesli stracimy wszystkie generatory, to nie ma powodu istnienia elektrowni, wiec sie usuwa
        if (generatorsAmount == 0)
        {
            // With no generators the plant explodes, leaves buildingsScripts, is deactivated at
            // once and destroyed after 0.9 s. Deactivating stops its coroutines, including a
            // reactor's ExportHeat loop.
            Instantiate(explosion, transform.position, Quaternion.identity);

            if (GetComponent<Building>() != null)
            {
                GameData.data.buildingsScripts.Remove(GetComponent<Building>());
            }

            gameObject.SetActive(false);
            Destroy(gameObject,0.9f);

            // The warning shows only for the solar plant and only once, guarded by destroyWarning.
            // It is scheduled 0.8 s out, ahead of the 0.9 s destroy delay.
            if (gameObject.name == "SolarPlant_Tile(Clone)" && !StatsManager.Instance.destroyWarning)
            {
                Invoke("ShowWarningPanel", 0.8f);
                StatsManager.Instance.destroyWarning = true;
            }
        }
    }

    //sprawdzenie typu generatora i ustawienie mnoznika efektywnosci
    void CheckGeneratorType(string name, int pos)
    {
        // Unknown names leave the slot's effectiveness at 0.
        switch (name)
        {
            case "Generator1_Tile(Clone)":
                genEffectiveness[pos] = StatsManager.Instance.smallGenerator.heatConversion;
                break;
            case "Generator2_Tile(Clone)":
                genEffectiveness[pos] = StatsManager.Instance.mediumGenerator.heatConversion;
                break;
            case "Generator3_Tile(Clone)":
                genEffectiveness[pos] = StatsManager.Instance.bigGenerator.heatConversion;
                break;
            case "Generator4_Tile(Clone)":
                genEffectiveness[pos] = StatsManager.Instance.theBiggestGenerator.heatConversion;
                break;
            case "Generator5_Tile(Clone)":
                genEffectiveness[pos] = StatsManager.Instance.ultraGenerator.heatConversion;
                break;
        }
    }

    //show warning panel if you destroy a solar plant
    void ShowWarningPanel()
    {
        GUI.Instance.destroyPanelAnim.SetTrigger("Show");
    }
}

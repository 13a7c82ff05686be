/*
 * Finds five tower item widgets by child name, gives each its image from the matching "towers/N"
 * path and initializes it, then enables each according to whether the current money covers its
 * price. Init fills the fields, so it must run before UpdateEnable. Show and Hide switch the whole
 * panel on and off.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Панель башен
/// </summary>
public class TowersPanel : MonoBehaviour
{
    public TowerItem tower1;
    public TowerItem tower2;
    public TowerItem tower3;
    public TowerItem tower4;
    public TowerItem tower5;

    /// <summary>
    /// Инициализация
    /// </summary>
    public void Init()
    {
        // Each child must exist under exactly this name; otherwise Find returns null and the
        // chained GetComponent call throws.
        tower1 = transform.Find("TowerItem1").GetComponent<TowerItem>();
        tower2 = transform.Find("TowerItem2").GetComponent<TowerItem>();
        tower3 = transform.Find("TowerItem3").GetComponent<TowerItem>();
        tower4 = transform.Find("TowerItem4").GetComponent<TowerItem>();
        tower5 = transform.Find("TowerItem5").GetComponent<TowerItem>();
        tower1.setImage("towers/1");
        tower2.setImage("towers/2");
        tower3.setImage("towers/3");
        tower4.setImage("towers/4");
        tower5.setImage("towers/5");

        tower1.Init();
        tower2.Init();
        tower3.Init();
        tower4.Init();
        tower5.Init();
    }

    public void UpdateEnable(int money)
    {
        // The comparison is inclusive: with money 100, a tower priced 100 is enabled and one
        // priced 101 is not.
        tower1.SetEnable(money >= tower1.GetPrice());
        tower2.SetEnable(money >= tower2.GetPrice());
        tower3.SetEnable(money >= tower3.GetPrice());
        tower4.SetEnable(money >= tower4.GetPrice());
        tower5.SetEnable(money >= tower5.GetPrice());
    }

    // Use this for initialization
    void Start()
    {

    }
    
    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Показать панель
    /// </summary>
    public void Show()
    {
        gameObject.SetActive(true);
    }
    /// <summary>
    /// Убрать панель
    /// </summary>
    public void Hide()
    {
        gameObject.SetActive(false);
    }

}

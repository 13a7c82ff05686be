/*
 * Shows a chosen tower's damage, reload and radius, each next to its upgraded value, along with
 * the upgrade and sale prices. Init resolves the Text labels and the two button components from
 * fixed child paths, so it must run before setProp writes any values. Show turns the panel on and
 * moves it to a requested local position clamped to a fixed box, and Hide turns it off.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Панель прокачки
/// </summary>
public class UpgradePanel : MonoBehaviour
{
    Text damage;
    Text damageUp;
    Text reload;
    Text reloadUp;
    Text radius;
    Text radiusUp;
    Text upgrade;
    Text sale;

    /// <summary>
    /// Assigned in Init from the Upgrade and Sale children, the same objects whose edValue children
    /// hold the price labels.
    /// </summary>
    public ClickedItem btnUpgrade;
    public ClickedItem btnSale;

    /// <summary>
    /// Инициализация
    /// </summary>
    public void Init()
    {
        damage = transform.Find("Damage/edValue").GetComponent<Text>();
        damageUp = transform.Find("Damage/edValueUp").GetComponent<Text>();
        reload = transform.Find("Reload/edValue").GetComponent<Text>();
        reloadUp = transform.Find("Reload/edValueUp").GetComponent<Text>();
        radius = transform.Find("Radius/edValue").GetComponent<Text>();
        radiusUp = transform.Find("Radius/edValueUp").GetComponent<Text>();
        
        // These paths sit under the button objects, so each price label shows and hides together
        // with its button.
        upgrade = transform.Find("Upgrade/edValue").GetComponent<Text>();
        sale = transform.Find("Sale/edValue").GetComponent<Text>();

        btnUpgrade = transform.Find("Upgrade").GetComponent<ClickedItem>();
        btnSale = transform.Find("Sale").GetComponent<ClickedItem>();
    }

    /// <summary>
    /// Установить свойства
    /// </summary>
    public void setProp(int sale, int upg, double dmg, int radius, int reload, double dmgUp, int radiusUp, int reloadUp)
    {
        
        this.sale.text = sale.ToString();

        // An upgrade price of zero or less hides the upgrade button and its price label, though
        // the label text is still updated.
        btnUpgrade.gameObject.SetActive(upg > 0);
        upgrade.text = upg.ToString();
        damage.text = dmg.ToString();
        damageUp.text = dmgUp.ToString();
        this.reload.text = reload.ToString();
        this.reloadUp.text = reloadUp.ToString();
        this.radius.text = radius.ToString();
        this.radiusUp.text = radiusUp.ToString();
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
    public void Show(double ax, double ay)
    {
        gameObject.SetActive( true );

        // The position is clamped to -260..230 on x and -130..200 on y: ax 300 becomes 230, and ax
        // -400 becomes -260.
        ax = System.Math.Min( System.Math.Max( ax, -260 ), 230 );
        ay = System.Math.Min( System.Math.Max( ay, -130 ), 200 );

        // Only x and y change; the current z is kept.
        transform.localPosition = new Vector3( (float)ax, (float)ay, transform.localPosition.z );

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

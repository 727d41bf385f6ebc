/*
 * An idle clicker: clicks and a per-second income feed a running total, which buys upgrades to the
 * click value or to income. A restart turns the sum of current prices into a lasting multiplier.
 * Update runs every frame: it pays income once per interval, recomputes the pending bonus and
 * refreshes the labels. Each purchase reprices its upgrade through NvPrix, and reaching the int
 * limit quits the application.
 */
using UnityEngine;
using UnityEngine.UI;

public class Idle_game : MonoBehaviour
{
    public Text textTotal;
    public Text textTotalParSec;
    public Text textPerClick;
    public Text textMultiplicateur;
    public Text textAddMultiplicateur;

    /// <summary>
    /// Price labels, indexed like the upgrade arrays; NvPrix writes the label for every index it
    /// reprices.
    /// </summary>
    public Text[] prixs;
    private int montantTotal;
    private int montantParSec;
    
    /// <summary>
    /// Current values: index 0 is the per-click gain, indexes 1 to 9 are income generators.
    /// </summary>
    private int[] tblValBtn = {1, 1, 2, 4, 8, 16, 32, 64, 128, 256};
    /// <summary>
    /// Fixed increments added on each generator purchase, also used as the divisor for the per-unit
    /// price.
    /// </summary>
    private int[] baseValBtn = {1, 1, 2, 4, 8, 16, 32, 64, 128, 256};
    private int[] prixUpgrade = {1, 1, 2, 4, 8, 16, 32, 64, 128, 256};
    private int addMultiplicateur;
    private int multiplicateur = 1;
    
    private float timeSinceLastMoneyParSec;
    float tempsAvUpdtMontant = 1f;
    private float timeSinceLastClick;
    float reducPourcent = .025f;
    float multiplicateurPourcent = .01f;
    int maxIntValue = int.MaxValue;

    /// <summary>
    /// Clicks arriving sooner than this many seconds after the last counted one are ignored.
    /// </summary>
    float deltaLimitAutoClick = .08f;
    
    void Start()
    {
        updatePrix();
    }
    
    private void Update()
    {
        addParSecToTotal();
        CalculAddMultiplicateur();
        textTotal.text = IntToStringWithAppos(montantTotal);
        textTotalParSec.text = IntToStringWithAppos(montantParSec);
        textPerClick.text = IntToStringWithAppos(tblValBtn[0]);
        textMultiplicateur.text = IntToStringWithAppos(multiplicateur);
        textAddMultiplicateur.text = IntToStringWithAppos(addMultiplicateur);
        timeSinceLastMoneyParSec += Time.deltaTime;
        timeSinceLastClick += Time.deltaTime;
    }
    
    void updatePrix()
    {
        // Resets values and prices to their starting tables, then reprices every index, so Start
        // and Restart share one path.
        tblValBtn = new[] {1, 1, 2, 4, 8, 16, 32, 64, 128, 256};
        prixUpgrade = new[] {1, 1, 2, 4, 8, 16, 32, 64, 128, 256};
        for (int i=0; i<prixUpgrade.Length; i++)
        {
            NvPrix(i);
        }
    }
    
    void addParSecToTotal()
    {
        if (timeSinceLastMoneyParSec >= tempsAvUpdtMontant)
        {
            // With income 5, interval 1 and multiplier 3 this adds 15; time past the interval is
            // dropped when the timer resets.
            int add = (int) (Mathf.Ceil(montantParSec * tempsAvUpdtMontant)) * multiplicateur;
            
            if(!isTotalMaxed(add))
                montantTotal += add;

            timeSinceLastMoneyParSec = 0;
        }
    }
    
    public void AddAutoMoney(int numBouton)
    {
        int base_value = baseValBtn[numBouton];
        int current_cost = prixUpgrade[numBouton];
        
        if (montantTotal >= current_cost)
        {
            montantTotal -= current_cost;

            if (numBouton > 0)
            {
                // A generator raises both its own count and the income by its base increment,
                // while the click upgrade doubles the click value.
                tblValBtn[numBouton] += base_value;
                montantParSec += base_value;
            }
            else
                tblValBtn[numBouton] += tblValBtn[numBouton];
            
            NvPrix(numBouton);
        }
    }
    
    void AddMultiplicateur()
    {
        CalculAddMultiplicateur();
        multiplicateur += addMultiplicateur;
    }

    
    public void Restart()
    {
        // The bonus is taken from the current prices, so it must be added before updatePrix resets
        // them.
        AddMultiplicateur();
        updatePrix();
        montantTotal = 0;
        montantParSec = 0;
        addMultiplicateur = 0;
    }

    public void WhenClick()
    {
        if (timeSinceLastClick > deltaLimitAutoClick)
        {
            int anwser = tblValBtn[0] * multiplicateur;

            if (!isTotalMaxed(anwser))
                montantTotal += anwser;

            timeSinceLastClick = 0;
        }
    }
    
    void NvPrix(int i)
    {
        if (i > 0)
        {
            // For index 2 at value 4: 16, minus (int)(16 × 0.025 × 2) = 0, gives a price of 16.
            int val_sans_reduc = tblValBtn[i] * 4;
            int reducValue = (int)(val_sans_reduc * reducPourcent * i);
            prixUpgrade[i] = (val_sans_reduc - reducValue);
            
            // Integer division, so any remainder is dropped.
            string prix_par_unite = IntToStringWithAppos(prixUpgrade[i] / baseValBtn[i]);
            prixs[i].text = IntToStringWithAppos(prixUpgrade[i]) + " - (" +
                                         prix_par_unite + "/u)";
        }
        else
        {
            // The per-click price is the square of the current click value. The value doubles on
            // each purchase, so 1 then 2 cost 1 then 4. A square past the largest int is held at it,
            // which the total never reaches, so the upgrade can no longer be bought.
            prixUpgrade[i] = (int) System.Math.Min((long) tblValBtn[i] * tblValBtn[i], maxIntValue);
            string prix_par_unite = IntToStringWithAppos(prixUpgrade[i] / baseValBtn[i]);
            
            prixs[i].text = IntToStringWithAppos(prixUpgrade[i]) + " - (" + 
                                         prix_par_unite + "/u)";
        }
    }
    
    long PrixTotal()
    {
        long count = 0;
        foreach (int i in prixUpgrade)
        {
            count += i;
        }
        return count;
    }

    void CalculAddMultiplicateur()
    {
        float somme_racine = Mathf.Sqrt(PrixTotal());
        // The bonus is truncated, so it stays 0 until the prices sum to at least 10'000.
        addMultiplicateur = (int)(somme_racine * multiplicateurPourcent);
    }
    
    bool isTotalMaxed(int added)
    {
        // True when adding would reach or pass int.MaxValue; callers then skip the addition.
        bool result = ((maxIntValue - montantTotal) <= added);

        if (result || montantTotal < 0)
        {
            Application.Quit();
        }
        
        return result;
    }

    /// <summary>
    /// Inserts an apostrophe every three digits from the right: 1234567 gives 1'234'567; the index
    /// check stops a leading one for six digits.
    /// </summary>
    private string IntToStringWithAppos(int num)
    {
        string number_str = num.ToString();
        int taille_str = number_str.Length;
        int floored_res = (int)Mathf.Floor(number_str.Length / 3f);
        
        for (int i = 1; i <= floored_res; i++)
        {
            int index_i = taille_str - i * 3;
            if (index_i > 0)
                number_str = number_str.Insert(index_i, "'");
        }

        return number_str;
    }
}

/*
 * Adds hit damage into a sprite fill bar and turns on smoke near the limit. At the limit it shows
 * the explosion and ends the race once. Resetea runs on enable and from NuevoJuego.
 */
using UnityEngine;

public class CocheDamage : MonoBehaviour
{
    public CarreraCoches carreraCoches;
    UISprite damageSP;
    public float damage;
    public float damageMax = 100f;

    public GameObject humoDamageGO;
    public GameObject explotaDamageGO;

    public MiCocheSonidos miCocheSonidos;

    void OnEnable()
    {
        damageSP = GetComponent<UISprite>();
        Resetea();
    }

    public void Resetea()
    {
        damage = 0f;
        damageSP.fillAmount = 0f;

        humoDamageGO.SetActive(false);
        explotaDamageGO.SetActive(false);
    }

    public void SumaDamage(int cantidad)
    {
        damage += cantidad;
        damageSP.fillAmount = damage / damageMax;

        // With damageMax 100, smoke starts at about 83.3, for example after 17 barrier hits of 5.
        if (damage >= damageMax/1.2f)
        {
            humoDamageGO.SetActive(true);
        }

        if(damage >= damageMax && !CarreraCoches.carreraFinalizada)
        {
            explotaDamageGO.SetActive(true);
            miCocheSonidos.SonidoExplosion();
            carreraCoches.CarreraFinalizada();
        }
    }


}

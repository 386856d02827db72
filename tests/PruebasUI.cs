using UnityEngine;
using Xunit;

public class PruebasUI : Entorno
{
    [Fact]
    public void DedoMueveRecorreSuCurvaYRepiteTresVeces()
    {
        GameObject raiz = Objeto("Raiz");
        raiz.SetActive(false);
        GameObject mano = Objeto("Mano", raiz.transform);
        DedoMueve dedo = mano.AddComponent<DedoMueve>();
        dedo.objetoAMoverT = mano.transform;
        dedo.cuandoMoverme = DedoMueve.CuandoMoverme.OnEnable;
        dedo.cuantoMover = new Vector3(120, 0, 0);
        dedo.duracion = 1f;
        dedo.repetirVeces = 3;
        raiz.SetActive(true);

        Host.Espera(0.5f);
        Assert.InRange(mano.transform.localPosition.x, 58f, 62f);
        Host.Espera(0.75f);
        Assert.InRange(mano.transform.localPosition.x, 28f, 32f);
        Host.Espera(2f);
        Assert.Equal(120f, mano.transform.localPosition.x, 0.01f);
        Host.Espera(1f);
        Assert.Equal(120f, mano.transform.localPosition.x, 0.01f);
    }
}

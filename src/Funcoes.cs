/*
 * Static helpers that game scripts share for common GameObject chores. They turn one object to
 * face another, switch particles, lights and renderers on or off across an object and its
 * descendants, and fade material alpha. They place objects relative to the object tagged "Chao",
 * find tagged objects within a radius, tune animations, store integers in PlayerPrefs and apply
 * percentage changes. The class keeps no state, and each method reads the scene again through tag
 * searches or component lookups, so results depend on what is loaded at that moment.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Funcoes
{
    /// <summary>
    /// Uses a turning speed of 3. It is meant to be called every frame so the turn eases in over
    /// several frames.
    /// </summary>
    public static void Olhar(GameObject ori,GameObject dst)
    {
        Olhar(ori, dst, 3.0f);        
    }
    public static void Olhar(GameObject ori,GameObject dst, float velocidadeRotacao)
    {
        // This vector points from dst towards ori, so it is dst that turns to face ori, not the
        // other way round.
        Vector3 direcao = ori.transform.position - dst.transform.position;
        // Slerp with speed times frame time moves only part of the remaining angle each call. For
        // example, speed 3 at 0.02 s per frame covers 6% of the gap, which gives an easing turn.
        dst.transform.rotation = Quaternion.Slerp(dst.transform.rotation, Quaternion.LookRotation(direcao), velocidadeRotacao * Time.deltaTime);
        // Keeps only the yaw, so the object never tilts up or down even when ori sits higher or
        // lower than it.
        dst.transform.eulerAngles = new Vector3(0, dst.transform.eulerAngles.y, 0);
    }
    /// <summary>
    /// Starts particle systems that are not already playing and turns on legacy emitters, on g and
    /// on each descendant. A null g is ignored.
    /// </summary>
    public static void AtivarParticulas(GameObject g)
    {
        if (g == null)
        {
            return;
        }
        //caso exista na raiz
        if (g.GetComponent<ParticleSystem>() != null && !g.GetComponent<ParticleSystem>().isPlaying)
        {
            g.GetComponent<ParticleSystem>().enableEmission = true;
            g.GetComponent<ParticleSystem>().Play();
        }
        //caso exista nos descendendes
        foreach (ParticleSystem ac in g.GetComponentsInChildren<ParticleSystem>())
        {
            // Unity's GetComponentsInChildren also returns g's own component. The isPlaying test
            // lets the root, already started above, skip a second Play.
            if (!ac.GetComponent<ParticleSystem>().isPlaying)
            {
                ac.GetComponent<ParticleSystem>().enableEmission = true;
                ac.Play();
            }
        }
        //caso exista na raiz
        if (g.GetComponent<ParticleEmitter>() != null)
        {
            g.GetComponent<ParticleEmitter>().emit = true;
        }
        //caso exista nos descendendes
        foreach (ParticleEmitter ac in g.GetComponentsInChildren<ParticleEmitter>())
        {
            ac.emit = true;
        }
    }
    /// <summary>
    /// Stops the particles without scheduling any destruction of g.
    /// </summary>
    public static void DesativarParticulas(GameObject g)
    {
        DesativarParticulas(g,0.0f);
    }
    /// <summary>
    /// Stops and clears particle systems, disables the root's Light and turns off legacy emitters
    /// on g and its descendants. A t above zero also destroys g t seconds later: t = 2 removes it
    /// after two seconds, while zero or a negative value keeps it.
    /// </summary>
    public static void DesativarParticulas(GameObject g,float t)
    {
        if (g == null)
        {
            return;
        }
        //caso exista na raiz
        if (g.GetComponent<ParticleSystem>() != null)
        {
            g.GetComponent<ParticleSystem>().enableEmission = false;
            g.GetComponent<ParticleSystem>().Stop();
            // Clear removes particles already alive, so the effect vanishes at once instead of
            // letting them finish their lifetime.
            g.GetComponent<ParticleSystem>().Clear();
        }
        //caso exista nos descendendes
        foreach (ParticleSystem ac in g.GetComponentsInChildren<ParticleSystem>())
        {
            ac.enableEmission = false;
            ac.Stop();
            ac.Clear();
        }
        //caso exista na raiz
        if (g.GetComponent<Light>() != null)
        {
            // Only the root light is switched off here; lights on descendants stay as they are.
            g.GetComponent<Light>().enabled = false;
        }
        //caso exista na raiz
        if (g.GetComponent<ParticleEmitter>() != null)
        {
            g.GetComponent<ParticleEmitter>().emit = false;
        }
        //caso exista nos descendendes
        foreach (ParticleEmitter ac in g.GetComponentsInChildren<ParticleEmitter>())
        {
            ac.emit = false;
        }
        //Desativar Particulas. Destruir o objeto em seguida.
        if (t > 0)
        {
            GameObject.Destroy(g, t);
        }
        
    }

    /// <summary>
    /// Enables the Light on g and on each descendant. A null g does nothing.
    /// </summary>
    public static void AtivarLampadas(GameObject g)
    {
        if (g == null)
        {
            return;
        }
        //caso exista na raiz
        if (g.GetComponent<Light>() != null)
        {
            g.GetComponent<Light>().enabled = true;
        }
        //caso exista nos descendendes
        foreach (Light ac in g.GetComponentsInChildren<Light>())
        {
            ac.enabled = true;
        }
    }
    public static void DesativarLampadas(GameObject g)
    {
        if (g == null)
        {
            return;
        }
        //caso exista na raiz
        if (g.GetComponent<Light>() != null)
        {
            g.GetComponent<Light>().enabled = false;
        }
        //caso exista nos descendendes
        foreach (Light ac in g.GetComponentsInChildren<Light>())
        {
            ac.enabled = false;
        }
    }
    /// <summary>
    /// Reports only on g itself. A ParticleSystem on the root decides the answer first, then a
    /// legacy emitter's emit flag. Descendants are not examined, and a null g or no component gives
    /// false.
    /// </summary>
    public static bool ParticulasEstaoAtivas(GameObject g)
    {
        if (g == null)
        {
            return false;
        }
        //caso exista na raiz
        if (g.GetComponent<ParticleSystem>() != null)
        {
            return g.GetComponent<ParticleSystem>().isPlaying;
        }
        //caso exista na raiz
        if (g.GetComponent<ParticleEmitter>() != null)
        {
            return g.GetComponent<ParticleEmitter>().emit;
        }
        return false;
    }
    //alpha MeshRenderer
    public static void AlfaRendererDesativar(GameObject g, float f)
    {
        if (g == null)
        {
            return;
        }
        if (g.GetComponentInChildren<MeshRenderer>() != null)
        {
            Color ccor=g.GetComponentInChildren<MeshRenderer>().renderer.material.color;
            ccor.a -= f;
            g.GetComponentInChildren<MeshRenderer>().renderer.material.color = ccor;
        }
        if (g.GetComponentsInChildren<Renderer>() != null)
        {
            foreach (Renderer rr in g.GetComponentsInChildren<Renderer>())
            {
                // the first MeshRenderer was already changed above
                if (rr == g.GetComponentInChildren<MeshRenderer>()) continue;
                Color ccor=rr.renderer.material.color;
                ccor.a -= f;
                rr.renderer.material.color = ccor;
            }
        }
    }
    /// <summary>
    /// Mirror of the fade above: it adds f to each renderer's alpha, also without clamping it to 1.
    /// </summary>
    public static void AlfaRendererAtivar(GameObject g, float f)
    {
        if (g == null)
        {
            return;
        }
        if (g.GetComponentInChildren<MeshRenderer>() != null)
        {
            Color ccor = g.GetComponentInChildren<MeshRenderer>().renderer.material.color;
            ccor.a += f;
            g.GetComponentInChildren<MeshRenderer>().renderer.material.color = ccor;
        }
        if (g.GetComponentsInChildren<Renderer>() != null)
        {
            foreach (Renderer rr in g.GetComponentsInChildren<Renderer>())
            {
                // the first MeshRenderer was already changed above
                if (rr == g.GetComponentInChildren<MeshRenderer>()) continue;
                Color ccor = rr.renderer.material.color;
                ccor.a += f;
                rr.renderer.material.color = ccor;
            }
        }
    }
    
    /// <summary>
    /// Moves g vertically so its centre sits half its height above the position of the object
    /// tagged "Chao", keeping x and z. If no such object exists, it logs an error and leaves g
    /// where it is.
    /// </summary>
    public static void AlinharComChao(GameObject g)
    {
        GameObject cc = GameObject.FindGameObjectWithTag("Chao");
        if (cc == null)
        {
            Debug.LogError("Nao existe prefab do Chao neste cenario !");
            return;
        }
        float height = 0;
        Vector3 new_position = new Vector3();

        if (g.GetComponent<BoxCollider>() != null)
        {
            // Uses half the collider's local size, without the transform's scale. For example, a
            // box of height 2 over a floor at y 0 ends at y 1.
            height = g.GetComponent<BoxCollider>().size.y / 2;
        }
        else
        {
            // Without a BoxCollider, half the y scale stands in for the height.
            height = g.transform.localScale.y / 2;
        }

        new_position.x = g.transform.position.x;
        new_position.y = cc.transform.position.y + height;
        new_position.z = g.transform.position.z;
        Debug.Log("Alinhando " + g.name + " com o chao, ele saiu de " + g.transform.position + " para " + new_position + " altura " + height);
        g.transform.position = new_position;
    }
    public static void AtivarRenderer(GameObject g)
    {
        AtivarRenderer(g, false);
    }
    /// <summary>
    /// Shows the renderer on g and on each descendant. When e is true it also sets exibir on g's
    /// BarraEnergia, which must then be present.
    /// </summary>
    public static void AtivarRenderer(GameObject g,bool e)
    {
        if (g == null)
        {
            return;
        }
        Renderer rr = g.GetComponent<Renderer>();
        if (rr != null)
        {
            rr.enabled = true;
        }
        Renderer[] rrs = g.GetComponentsInChildren<Renderer>();
        foreach (Renderer rrs2 in rrs)
        {
            rrs2.enabled = true;
        }
        if (e)
        {
            g.GetComponent<BarraEnergia>().exibir = true;
        }
    }
    public static void DesativarRenderer(GameObject g)
    {
        DesativarRenderer(g, false);
    }
    /// <summary>
    /// Hides renderers the same way, and with e true it clears exibir on g's BarraEnergia.
    /// </summary>
    public static void DesativarRenderer(GameObject g, bool e)
    {
        if (g == null)
        {
            return;
        }
        Renderer rr = g.GetComponent<Renderer>();
        if (rr != null)
        {
            rr.enabled = false;
        }
        Renderer[] rrs = g.GetComponentsInChildren<Renderer>();
        foreach (Renderer rrs2 in rrs)
        {
            rrs2.enabled = false;
        }
        if (e)
        {
            g.GetComponent<BarraEnergia>().exibir = false;
        }
    }
    /**
     * isso e apenas codigos de depuracao para gizmos... essa funcao DesenharSeta deve ser chamada
     * tanto no OnDrawGizmosSelected como OnDrawGizmos
     */
    public static void DesenharSeta(Vector3 posicao, Vector3 direcao, float distancia = 0.25f, float angulo = 45)
    {
        Gizmos.DrawRay(posicao, direcao);
        // Turning the direction by 180 minus angulo degrees about y points a barb back from the
        // tip. With the default 45, each barb lies 135 degrees from direcao, one on each side.
        Vector3 right = Quaternion.LookRotation(direcao) * Quaternion.Euler(0, 180 - angulo, 0) * new Vector3(0, 0, 1);
        Vector3 left = Quaternion.LookRotation(direcao) * Quaternion.Euler(0, 180 + angulo, 0) * new Vector3(0, 0, 1);
        // Both barbs start at the arrow's tip, posicao plus direcao. Each is distancia long (0.25
        // by default), since the rotated forward vector has unit length.
        Gizmos.DrawRay(posicao + direcao, left * distancia);
        Gizmos.DrawRay(posicao + direcao, right * distancia);
    }
    //pegar a posicao na altura do chao, para corrigir as particulas ficarem no mesmo plano que o chao.
    public static Vector3 ChaoParaParticulas(GameObject g)
    {
        GameObject cc = GameObject.FindGameObjectWithTag("Chao");
        Vector3 new_position = new Vector3();
        if (cc == null)
        {
            Debug.LogError("Nao existe prefab do Chao neste cenario !");
            return new_position;
        }
        new_position.x = g.transform.position.x;
        new_position.y = cc.transform.position.y + 0.2f;
        new_position.z = g.transform.position.z;
        return new_position;
    }
    //direto no renderer
    public static bool MaterialTemCor(Renderer r)
    {
        return r.material.HasProperty("_Color");
    }


    /**
     * funcoes externas
     */
    public static GameObject[] EncontrarGameObjectsProximo(GameObject g, string tag, float distanceMax)
    {
        List<GameObject> inimigos = new List<GameObject>();
        GameObject[] objetos = GameObject.FindGameObjectsWithTag(tag);
        foreach (GameObject go in objetos)
        {
            if (Vector3.Distance(g.transform.position, go.transform.position) <= distanceMax)
            {
                inimigos.Add(go);
            }
        }
        return inimigos.ToArray();
    }
    /// <summary>
    /// Runs the same search over objects tagged "Inimigo" and drops those whose Inimigo type equals
    /// ignorarTipo. Each such object must carry an Inimigo component.
    /// </summary>
    public static GameObject[] EncontrarGameObjectsProximo(GameObject g, Inimigo.InimigoTipo ignorarTipo, float distanceMax)
    {
        List<GameObject> inimigos = new List<GameObject>();
        GameObject[] objetos = GameObject.FindGameObjectsWithTag("Inimigo");
        foreach (GameObject go in objetos)
        {
            if (Vector3.Distance(g.transform.position, go.transform.position) <= distanceMax && go.GetComponent<Inimigo>().tipo != ignorarTipo)
            {
                inimigos.Add(go);
            }
        }
        return inimigos.ToArray();
    }
    /// <summary>
    /// Case-insensitive search limited to children and grandchildren. Each child is tested, then
    /// its own children, before moving on to the next child. The first match wins, and null means
    /// nothing matched.
    /// </summary>
    public static GameObject EncontrarTransformPorNome(GameObject objeto, string nome)
    {
        foreach (Transform tt1 in objeto.transform)
        {
            if (tt1.name.ToLower().Equals(nome.ToLower()))
            {
                return tt1.gameObject;
            }
            foreach (Transform tt2 in tt1.transform)
            {
                if (tt2.name.ToLower().Equals(nome.ToLower()))
                {
                    return tt2.gameObject;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Sets the playback speed of the named state on g's own Animation and on the first Animation
    /// found in the hierarchy, which may be that same component.
    /// </summary>
    public static void VelocidadeAnimacao(GameObject modelo, string frame, float velocidade)
    {
        if (modelo.GetComponent<Animation>() != null && modelo.GetComponent<Animation>()[frame] != null)
        {
            modelo.GetComponent<Animation>()[frame].speed = velocidade;
        }

        if (modelo.GetComponentInChildren<Animation>()[frame] != null)
        {
            modelo.GetComponentInChildren<Animation>()[frame].speed = velocidade;
        }
    }

    /// <summary>
    /// Asks the first Animation in the hierarchy, which is the root's own if it has one.
    /// </summary>
    public static bool TocandoAnimacao(GameObject modelo, string frame)
    {
        return modelo.GetComponentInChildren<Animation>().IsPlaying(frame);
    }

    public static void TransformIncrementarPosicao(GameObject g, float x)
    {
        TransformIncrementarPosicaoReal(g, x, 0, 0);
    }
    public static void TransformIncrementarPosicao(GameObject g, float x, float y)
    {
        TransformIncrementarPosicaoReal(g, x, y, 0);
    }
    public static void TransformIncrementarPosicao(GameObject g, float x, float y, float z)
    {
        TransformIncrementarPosicaoReal(g, x, y, z);
    }
    /// <summary>
    /// Adds the offsets in world space; the public overloads pass zero for the axes they omit.
    /// </summary>
    private static void TransformIncrementarPosicaoReal(GameObject g, float x, float y, float z)
    {
        g.transform.position = new Vector3(g.transform.position.x + x, g.transform.position.y + y, g.transform.position.z + z);
    }
    public static void configSalvar(string key,int value)
    {
        Debug.Log("Salvando " + key + " com valor " + value);
        PlayerPrefs.SetInt(key, value);
    }
    /// <summary>
    /// PlayerPrefs returns 0 when the key was never saved.
    /// </summary>
    public static int configLer(string key)
    {
        return PlayerPrefs.GetInt(key);
    }
    /// <summary>
    /// Same lookup, with defvalue returned for a missing key.
    /// </summary>
    public static int configLer(string key,int defvalue)
    {
        return PlayerPrefs.GetInt(key,defvalue);
    }
    public static int recalcularPercentual(int valor, int percentual)
    {
        return recalcularPercentual(valor, percentual, false);
    }

    /// <summary>
    /// Raises valor by percentual percent, or lowers it when reduzindo is true: 200 with 15 gives
    /// 230 or 170. The double result is truncated toward zero, so 99 with 10 gives 108, not 108.9.
    /// A negative percentual reverses the direction.
    /// </summary>
    public static int recalcularPercentual(int valor, int percentual, bool reduzindo)
    {
        int modificador = reduzindo ? -1 : 1;
        double resultado = 0;
        // Zero percent returns valor unchanged, which is what the formula would give anyway.
        if(percentual == 0)
        {
            resultado = valor;    
        }
        else
        {
            resultado = valor + (valor * (percentual / 100.0) * modificador);

        }
        return (int)resultado;
    }
    public static float recalcularPercentualF(float valor, int percentual)
    {
        return recalcularPercentualF(valor, percentual, false);
    }

    /// <summary>
    /// Float version of the same rule without the integer truncation, so 99 with 10 gives about
    /// 108.9.
    /// </summary>
    public static float recalcularPercentualF(float valor, int percentual, bool reduzindo)
    {
        int modificador = reduzindo ? -1 : 1;
        double resultado = 0;
        if(percentual == 0)
        {
            resultado = valor;    
        }
        else
        {
            resultado = valor + (valor * (percentual / 100.0) * modificador);

        }
        return (float)resultado;
    }

    /// <summary>
    /// Maps channel values from 0-255 to Unity's 0-1 range with alpha 1. For example, (255, 51, 0)
    /// gives (1, 0.2, 0).
    /// </summary>
    public static Color colorFromRgb(float r, float g, float b)
    {
        return new Color(r / 255, g / 255, b / 255);
    }

    /// <summary>
    /// Delay in seconds that Guia waits after playing a button sound before it loads the next
    /// level.
    /// </summary>
    public static float tempoEsperaPadraoSom()
    {
        return 0.4f;
    }

    /// <summary>
    /// Reads Ativo from the Popup on the object tagged "MundoAtual", and treats a missing object as
    /// no popup open.
    /// </summary>
    public static bool PopupEstaAberto()
    {
        if(GameObject.FindGameObjectWithTag("MundoAtual") == null)
        {
            return false;
        }
        return GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<Popup>().Ativo;
    }


}

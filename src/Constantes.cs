/*
 * Fixed sizes for GUI buttons and icons, exposed as read-only static properties. Each with-margin
 * value adds the margin to the size, so a button step is 64 + 16 = 80 high and 128 + 16 = 144
 * wide, and an icon step is 80 either way.
 */
using UnityEngine;

internal static class Constantes
{
    public static int BotaoAltura
    {
        get { return 64; }
    }

    public static int BotaoLargura
    {
        get { return 128; }
    }

    public static int BotaoMargem
    {
        get { return 16; }
    }

    public static int BotaoAlturaComMargem
    {
        get { return BotaoAltura + BotaoMargem; }
    }

    public static int BotaoLarguraComMargem
    {
        get { return BotaoLargura + BotaoMargem; }
    }

    public static int IconeAltura
    {
        get { return 64; }
    }

    public static int IconeLargura
    {
        get { return 64; }
    }

    public static int IconeMargem
    {
        get { return 16; }
    }

    public static int IconeAlturaComMargem
    {
        get { return IconeAltura + IconeMargem; }
    }

    public static int IconeLarguraComMargem
    {
        get { return IconeLargura + IconeMargem; }
    }

    public static int IconeDimensao
    {
        get { return 16; }
    }

    public static int BotaoJogoDimensao
    {
        get { return 48; }
    }

    public static int BotaoJogoMargem
    {
        get { return 40; }
    }

    public static int BotaoMundoDimensao
    {
        get { return 64; }
    }

    public static int BotaoMenuDimensao
    {
        get { return 128; }
    }
}

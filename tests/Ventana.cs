using System;
using System.Windows.Forms;
using Xunit;

// WinForms y GDI+ bajo Mono no admiten bien varios hilos a la vez.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Formulario mostrado con los controles dados, uno debajo de otro.</summary>
sealed class Ventana : IDisposable
{
    public readonly Form Formulario = new Form();

    public Ventana(params Control[] p_controles)
    {
        for (int l_i = 0; l_i < p_controles.Length; l_i++)
        {
            p_controles[l_i].SetBounds(5, 5 + 30 * l_i, 200, 25);
            Formulario.Controls.Add(p_controles[l_i]);
        }
        Formulario.Show();
        Application.DoEvents();
    }

    /// <summary>Enter por la ruta de preproceso (WM_KEYDOWN); true si se consumió.</summary>
    public static bool PulsarEnter(Control p_control)
    {
        Message l_m = Message.Create(p_control.Handle, 0x100, (IntPtr)(int)Keys.Enter, IntPtr.Zero);
        bool l_consumida = p_control.PreProcessMessage(ref l_m);
        Application.DoEvents();
        return l_consumida;
    }

    public void Dispose() { Formulario.Dispose(); }
}

/// <summary>Prueba que no puede correr bajo Mono por una carencia del propio Mono.</summary>
public sealed class FactSinMonoAttribute : FactAttribute
{
    public FactSinMonoAttribute(string p_motivo)
    {
        if (Type.GetType("Mono.Runtime") != null) Skip = p_motivo;
    }
}

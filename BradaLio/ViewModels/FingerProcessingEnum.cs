/*
 * Enum whose four members match WasteProcessingEnum in order, so equal names share integer values
 * 0 through 3.
 */
using BradaLio.Models;
using BradaLio.Interfaces;
using BradaLio.Services;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace BradaLio.ViewModels
{
    public enum FingerProcessingEnum
    {
        Recycle,
        Green,
        Garbage,
        Yard
    }
}

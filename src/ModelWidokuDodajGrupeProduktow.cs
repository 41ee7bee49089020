/*
 * Loads all product groups into one collection when the view model is made; Dodaj inserts the
 * typed name and then refills that same collection, so the bound list shows the new group without
 * a new collection being set.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Magazyn.Model;

namespace Magazyn.ModelWidoku
{
    /// <summary>
    /// View model for the list of product groups and the adding of a new one.
    /// </summary>
    class ModelWidokuDodajGrupeProduktow : AktywneOkna
    {
        public ObservableCollection<GrupaProduktow> GrupyProduktow { get; set; }
        /// <summary>
        /// Raises no change event; the Dodaj rule reads it whenever WPF requeries the commands.
        /// </summary>
        public string Nazwa { get; set; }

        public ModelWidokuDodajGrupeProduktow()
        {
            GrupyProduktow = new ObservableCollection<GrupaProduktow>();
            GrupaProduktow.WczytanieGrupProduktow(GrupyProduktow);
        }

        ICommand _dodaj;
        public ICommand Dodaj
        {
            get
            {
                if (_dodaj == null)
                {
                    _dodaj = new RelayCommand(argument =>
                    {
                        List<Parametr> ObiektyParametrow = new List<Parametr>();
                        ObiektyParametrow.Add(new Parametr("nazwa", Nazwa));
                        // If the insert fails the error is shown and the reload still runs, so the
                        // list shows the database as it is.
                        ObslugaSQL.PrzeslijDoSQL("insert into grupy_produktow (nazwa) values (@nazwa);", ObiektyParametrow);
                        // Clears and refills the same instance, so the binding needs no property
                        // change.
                        GrupaProduktow.WczytanieGrupProduktow(GrupyProduktow);
                    }, argument =>
                    {
                        return !string.IsNullOrEmpty(Nazwa);
                    });
                }
                return _dodaj;
            }
        }
    }
}

/*
 * Shows, for the selected player, every milestone in datosGlobales.ListaHitos: first the achieved
 * ones, with their recorded date and own background colour, then the rest in gray. ocColecciones
 * is the one collection bound to ListaColecciones. OnAppearing and ActualizarDatos(DatosGlobales)
 * attach it and rebuild its contents. The four player buttons switch config.JugadorActual, rebuild
 * the list and recolour the buttons. The current player is set on the shared datosGlobales object,
 * so the choice is seen by anything else holding that same object.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static generica.Utils;

namespace generica
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageHitos : ContentPage
    {
        /// <summary>
        /// Returns the same collection instance, which is never replaced, so a binding made once
        /// keeps following the adds and removes done by ActualizarDatos.
        /// </summary>
        public ObservableCollection<Clases.HitoViewModel> OCcolecciones { get { return ocColecciones; } }
        ObservableCollection<Clases.HitoViewModel> ocColecciones = new ObservableCollection<Clases.HitoViewModel>();

        private DatosGlobales datosGlobales;

        /// <summary>
        /// Entry i is the button for player i+1. The constructor and ActualizarAspectoBotones both
        /// index exactly four entries.
        /// </summary>
        private List<Button> BotonesJugs;

        public PageHitos(DatosGlobales datosGlobales)
        {
            this.datosGlobales = datosGlobales;
            InitializeComponent();

            this.Title = "HitosTitle";

            BotonesJugs = new List<Button>();
            BotonesJugs.Add(bJugador01);
            BotonesJugs.Add(bJugador02);
            BotonesJugs.Add(bJugador03);
            BotonesJugs.Add(bJugador04);

            for (int i = 0; i < 4; i++)
            {
                // "Jugador" is replaced with "Jug" before Funciones.Left is applied with length 4,
                // so a name such as "Jugador3" is first turned into "Jug3".
                BotonesJugs[i].Text = Funciones.Left(datosGlobales.config.JugadorNum(i + 1).Nombre.Replace("Jugador", "Jug"), 4);
            }

            ActualizarAspectoBotones();
        }

        /// <summary>
        /// Compares each button's position plus one with JugadorActual.Id. For example, Id 2 turns
        /// bJugador02 yellow and the others gray. An Id outside 1 to 4 leaves all four gray.
        /// </summary>
        private void ActualizarAspectoBotones()
        {
            for (int i = 0; i < 4; i++)
            {
                if (datosGlobales.config.JugadorActual.Id == (i+1))
                {
                    BotonesJugs[i].BackgroundColor = Color.FromHex("#D6D600");
                }
                else
                {
                    BotonesJugs[i].BackgroundColor = Color.Gray;
                }
            }
        }

        private void OnButtonClickedSalir(object sender, EventArgs args)
        {
            // Pops the top of the modal stack, so this page is expected to have been pushed
            // modally. The returned task is not awaited.
            this.Navigation.PopModalAsync();
        }

        /// <summary>
        /// Swaps in the given global data before rebuilding, so the list and the later button
        /// handlers use the new object.
        /// </summary>
        public void ActualizarDatos(DatosGlobales datGlobales)
        {
            this.datosGlobales = datGlobales;
            this.ListaColecciones.ItemsSource = ocColecciones;
            ActualizarDatos();
            this.BindingContext = ListaColecciones;
        }

        public void ActualizarDatos()
        {
            // An empty collection is filled directly; a non-empty one is emptied first and then
            // refilled with the same two passes, so both branches yield the same order. An empty
            // ListaHitos leaves the collection empty.
            if (ocColecciones.Count() == 0)
            {
                foreach (Clases.Hito hito in datosGlobales.ListaHitos)
                {
                    Clases.HitoConseguido HitoConseguido = null;

                    // A null HitosConseguidos leaves HitoConseguido null for every milestone, so
                    // all of them are added by the second pass.
                    if (datosGlobales.config.JugadorActual.HitosConseguidos != null)
                        HitoConseguido = datosGlobales.config.JugadorActual.HitosConseguidos.Where(h => h.IdHito.Equals(hito.Id)).FirstOrDefault();

                    if (HitoConseguido != null)
                    {
                        Clases.HitoViewModel HVConseguido = new Clases.HitoViewModel
                        {
                            Id = HitoConseguido.IdHito,
                            Fecha = HitoConseguido.Fecha,
                            Nombre = hito.Nombre,
                            Descripcion = hito.Descripcion,
                            Imagen = hito.Imagen,
                            ColorFondo = hito.ColorFondo
                        };
                        ocColecciones.Add(HVConseguido);
                    }
                }

                // This second pass appends only the unmatched milestones, so achieved ones always
                // come first. Within each group the order follows ListaHitos.
                foreach (Clases.Hito hito in datosGlobales.ListaHitos)
                {
                    Clases.HitoConseguido HitoConseguido = null;

                    if (datosGlobales.config.JugadorActual.HitosConseguidos != null)
                        HitoConseguido = datosGlobales.config.JugadorActual.HitosConseguidos.Where(h => h.IdHito.Equals(hito.Id)).FirstOrDefault();

                    if (HitoConseguido == null)
                    {
                        // An unachieved entry takes the time of the rebuild as its Fecha and gray
                        // instead of the milestone's own colour.
                        Clases.HitoViewModel HVConseguido = new Clases.HitoViewModel
                        {
                            Id = hito.Id,
                            Fecha = DateTime.Now,
                            Nombre = hito.Nombre,
                            Descripcion = hito.Descripcion,
                            Imagen = hito.Imagen,
                            ColorFondo = Color.Gray
                        };
                        ocColecciones.Add(HVConseguido);
                    }
                }
            }
            else
            {
                // Removes items one by one from the front rather than calling Clear. Each removal
                // raises its own change notification to the bound list.
                while (ocColecciones.Count() > 0)
                {
                    ocColecciones.RemoveAt(0);
                }

                foreach (Clases.Hito hito in datosGlobales.ListaHitos)
                {
                    Clases.HitoConseguido HitoConseguido = null;

                    if (datosGlobales.config.JugadorActual.HitosConseguidos != null)
                        HitoConseguido = datosGlobales.config.JugadorActual.HitosConseguidos.Where(h => h.IdHito.Equals(hito.Id)).FirstOrDefault();

                    if (HitoConseguido != null)
                    {
                        Clases.HitoViewModel HVConseguido = new Clases.HitoViewModel
                        {
                            Id = HitoConseguido.IdHito,
                            Fecha = HitoConseguido.Fecha,
                            Nombre = hito.Nombre,
                            Descripcion = hito.Descripcion,
                            Imagen = hito.Imagen,
                            ColorFondo = hito.ColorFondo
                        };
                        ocColecciones.Add(HVConseguido);
                    }
                }

                foreach (Clases.Hito hito in datosGlobales.ListaHitos)
                {
                    Clases.HitoConseguido HitoConseguido = null;

                    if (datosGlobales.config.JugadorActual.HitosConseguidos != null)
                        HitoConseguido = datosGlobales.config.JugadorActual.HitosConseguidos.Where(h => h.IdHito.Equals(hito.Id)).FirstOrDefault();

                    if (HitoConseguido == null)
                    {
                        Clases.HitoViewModel HVConseguido = new Clases.HitoViewModel
                        {
                            Id = hito.Id,
                            Fecha = DateTime.Now,
                            Nombre = hito.Nombre,
                            Descripcion = hito.Descripcion,
                            Imagen = hito.Imagen,
                            ColorFondo = Color.Gray
                        };
                        ocColecciones.Add(HVConseguido);
                    }
                }
            }
        }

        /// <summary>
        /// Runs every time the page is shown, so the list picks up any change to the current
        /// player's milestones made while the page was hidden.
        /// </summary>
        protected override void OnAppearing()
        {
            this.ListaColecciones.ItemsSource = ocColecciones;
            ActualizarDatos();

            // The binding context is the list view itself, not the collection.
            this.BindingContext = ListaColecciones;
        }

        public void IrColeccionNew(object sender, EventArgs args)
        {
        }

        /// <summary>
        /// All four player handlers run the same steps in this order: set the current player,
        /// rebuild the list for that player, then recolour the buttons to match.
        /// </summary>
        private void OnButtonClickedJug1(object sender, EventArgs args)
        {
            datosGlobales.config.JugadorActual = datosGlobales.config.Jugador1;
            ActualizarDatos();
            ActualizarAspectoBotones();
        }

        private void OnButtonClickedJug2(object sender, EventArgs args)
        {
            datosGlobales.config.JugadorActual = datosGlobales.config.Jugador2;
            ActualizarDatos();
            ActualizarAspectoBotones();
        }

        private void OnButtonClickedJug3(object sender, EventArgs args)
        {
            datosGlobales.config.JugadorActual = datosGlobales.config.Jugador3;
            ActualizarDatos();
            ActualizarAspectoBotones();
        }

        private void OnButtonClickedJug4(object sender, EventArgs args)
        {
            datosGlobales.config.JugadorActual = datosGlobales.config.Jugador4;
            ActualizarDatos();
            ActualizarAspectoBotones();
        }
    }
}

/*
 * Runs a two-player duel on one screen with a card from a 57-card deck in each of two facing
 * circles, one at the top left and one at the bottom right. The constructor sizes the circles from
 * the screen, creates the ad banner, halos, scoreboards, exit and replay controls, and calls
 * DibujarCartas to create the symbol images. It then puts transparent buttons over the images so
 * that taps reach Boton_Clicked. Boton_Clicked checks whether the tapped symbol also appears on
 * the other card, updates the scores and asks RedibujarCartas to swap card images in place. When a
 * player reaches the target score it records the result and shows a popup, and
 * BotonRejugar_Clicked starts a new duel once both replay buttons have been pressed.
 */
using System;
using Rg.Plugins.Popup.Services;
using MarcTron.Plugin;
using MarcTron.Plugin.Extra;
using MarcTron.Plugin.Controls;

using Xamarin.Forms;
using Xamarin.Forms.Shapes;
using Rectangle = Xamarin.Forms.Rectangle;

namespace generica
{
    public partial class PageJuego : ContentPage
    {
        /// <summary>
        /// Shared screen size, configuration, selected players, deck and sound players, all read
        /// throughout the page.
        /// </summary>
        DatosGlobales datosGlobales;

        /// <summary>
        /// Indexed [card, slot]: card 0 is the top-left circle and card 1 the bottom-right one,
        /// slot 0 is the centre symbol and slots 1 to 7 go round it; the images and the buttons
        /// over them share these indices.
        /// </summary>
        Button[,] matBotones;
        Image[,] matImagenes;

        /// <summary>
        /// Deck indices of the two cards on screen, always kept different from each other; punt1 is
        /// the score for card 0 and punt2 the score for card 1.
        /// </summary>
        int ordenCarta1, ordenCarta2, punt1, punt2;
        Button marcador1, marcador2;
        /// <summary>
        /// Time of the last correct tap, used to skip penalties on wrong taps that land just after
        /// it; left at its default value, it lets the first wrong tap always count.
        /// </summary>
        DateTime MomentoAcertado;

        double diametro, anchoImagen;
        const int ALTO_CABECERA_PUBLI = 51;

        /// <summary>
        /// Set while a tap is being handled, including the two awaited scale animations, so that
        /// taps arriving in that time are ignored.
        /// </summary>
        bool pulsando = false;
        int estado = 0; // 0: Preparando duelo 1: Duelo en curso 2: Duelo terminado
        Image imgRejugar1;
        Button butRejugar1;
        Image imgRejugar2;
        Button butRejugar2;
        Image imgSalir1;
        Button bSalir1;
        Image imgSalir2;
        Button bSalir2;

        // ADmob 
        MTAdView anuncio;
        /// <summary>
        /// Compared against the configured minimum interval before a replay creates a new banner.
        /// </summary>
        DateTime dtUltimaVis;    // Momento de la última carga del anuncio

        public PageJuego(DatosGlobales datosGlobales)
        {
            this.datosGlobales = datosGlobales;

            InitializeComponent();      // Debe ir aquí siempre tras la declaración de todas las variables globales y antes de realizar cualquier otra cosa

            anuncio = new MTAdView(); anuncio.AdsId = "ca-app-pub-0000000000000000/0000000000";
            dtUltimaVis = DateTime.Now;
            anuncio.AdSize = BannerSize.SmartBanner;       // Tamaño Smart es de 50 con teléfono en modo Retrato
            anuncio.BackgroundColor = Color.Yellow;        // To show the boundaries of where the ad will occupy once shown.
            GridMarcoPrincipal.Children.Add(anuncio, 0, 2);  // Columna 0, fila 2 de la rejilla
                                                         // (Aligned x = 0, y = 2)  es decir abajo a la IZQUIERDA del tablero. 
                                                         // Las alturas expresadas 51 y 50 están hardcoded
                                                         // El tablerro será de (width, width) para no alterar la posición y forma de las cartas respecto a las secciones opuestas
            diametro = Math.Min(datosGlobales.width, (datosGlobales.height - ALTO_CABECERA_PUBLI) / 2);
            // Ajuste fino del diámetro
            double anchoDisponible = datosGlobales.width;
            double altoDisponible = datosGlobales.height - ALTO_CABECERA_PUBLI;
            // Grows the diameter one unit at a time until the two circle centres, at (d/2, d/2)
            // and (ancho - d/2, alto - d/2), are no more than one diameter apart, so that the
            // circles touch or overlap. Example: width 360 and alto 640 give a starting d of 320;
            // at 321 the distance is about 321.4, which is more than 321, and at 322 it is about
            // 320.3, so d ends at 322.
            double d = diametro;
            double di2remota;
            // La intención es que no importe el tamaño de cada carta, lo importante es el diámetro y así conseguir las posiciones calculadas
            // El diámetro deberá ser así, suficientemente grande para que las cartas de cualquier otro tablero no se salgan por la parte de abajo a la derecha
            do
            {
                d += 1;
                double dx = anchoDisponible - d;
                di2remota = Math.Sqrt((altoDisponible - d) * (altoDisponible - d) + dx * dx);
            }
            while (di2remota > d);
            // At least one unit is always added, because the loop body runs before its test.
            diametro = d;

            // Symbol size is 3/13 of the diameter, so a symbol at offset 10/6 of its width has its
            // centre at 13/6 of a width, which is exactly half the diameter. With d = 322 that
            // gives about 74.3 per symbol and the centre at 161.
            anchoImagen = diametro * 3 / 13;

            // Añadimos los 2 x 8 botones rotatorios, cada botón tiene la imagen y diámetro correspondiente
            matBotones = new Button[2, 8];
            matImagenes= new Image[2, 8];

            // Primero los marcadores (cuadrados redondeados) que son fijos y vienen primero en la lista por debajo del resto
            marcador1 = new Button
            {
                Text = "0",
                FontSize = 32,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = Color.White,
                CornerRadius = (int)(anchoImagen / 2),
                VerticalOptions = LayoutOptions.End
            };
            // Turned to face the player sitting at the top of the screen.
            marcador1.Rotation = 180;
            marcador2 = new Button
            {
                Text = "0",
                FontSize = 32,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = Color.White,
                CornerRadius = (int)(anchoImagen / 2),
                VerticalOptions = LayoutOptions.Start
            };

            Random generador = new Random();
            // Next's upper bound is exclusive, so indices run from 0 to 56, and the loop below
            // makes sure the two cards are never the same.
            ordenCarta1 = generador.Next(0, 57);
            do
            {
                ordenCarta2 = generador.Next(0, 57);
            } while (ordenCarta1 == ordenCarta2);

            // The top-left circle is outlined in the colour of player 1, who owns card 0 and its
            // score punt1.
            Ellipse halo1 = new Ellipse
            {
                HeightRequest = diametro,
                WidthRequest = diametro,
                Fill = Brush.White,
                Stroke = datosGlobales.config.JugadorSeleccionado[1].SuBrush,
                StrokeThickness = 3
            };
            AbsoluteLyoutTableroJuego.Children.Add(halo1);

            // Moved to the bottom-right corner, with the same offsets the cards use for index 1,
            // and outlined in player 0's colour.
            Ellipse halo2 = new Ellipse
            {
                TranslationY = datosGlobales.height - ALTO_CABECERA_PUBLI - diametro,
                TranslationX = anchoDisponible - diametro,
                HeightRequest = diametro,
                WidthRequest = diametro,
                Fill = Brush.White,
                Stroke = datosGlobales.config.JugadorSeleccionado[0].SuBrush,
                StrokeThickness = 3
            };
            AbsoluteLyoutTableroJuego.Children.Add(halo2);

            // Must run before the buttons are added so that the transparent buttons sit above the
            // images and receive the taps. It also fills matImagenes, which RedibujarCartas later
            // reuses.
            DibujarCartas();

            for (int i = 0; i < 2; i++)
            {
                // Ahora creamos los botones rotatorios del tablero (cuadrados redondeados)
                for (int j = 0; j < 8; j++)
                {
                    // Transparent and borderless, so the symbol image underneath stays visible
                    // while the button takes the tap.
                    matBotones[i, j] = new Button
                    {
                        BackgroundColor = Color.Transparent,
                        BorderWidth = 0
                    };
                    // Encodes card and slot as card*8 + slot, which Boton_Clicked decodes with / 8
                    // and % 8. For example, card 1 slot 5 becomes 13.
                    matBotones[i, j].ClassId = Convert.ToString(i * 8 + j);
                    matBotones[i, j].Clicked += Boton_Clicked;
                }


                // El primero no gira
                AbsoluteLyoutTableroJuego.Children.Add(matBotones[i, 0]);
                AbsoluteLayout.SetLayoutBounds(
                    matBotones[i, 0], new Rectangle(anchoImagen * 10 / 6 + i * (datosGlobales.width - diametro),
                                                    anchoImagen * 10 / 6 + i * (datosGlobales.height - ALTO_CABECERA_PUBLI - diametro),
                                                   anchoImagen, anchoImagen));


                // Aquí los 2 marcadores sobrescribiendo los primeros botones que son muy parecidos aunque coloreados
                AbsoluteLyoutTableroJuego.Children.Add(marcador1);
                AbsoluteLayout.SetLayoutBounds(
                    marcador1, new Rectangle(0,
                                             diametro - anchoImagen * 3 / 4,
                                             anchoImagen, anchoImagen));
                AbsoluteLyoutTableroJuego.Children.Add(marcador2);
                AbsoluteLayout.SetLayoutBounds(
                    marcador2, new Rectangle(datosGlobales.width - anchoImagen,
                                                 datosGlobales.height - ALTO_CABECERA_PUBLI - diametro - anchoImagen * 1 / 4,
                                                anchoImagen, anchoImagen));


                for (int j = 1; j < 8; j++)
                {
                    AbsoluteLyoutTableroJuego.Children.Add(matBotones[i, j]);
                    AbsoluteLayout.SetLayoutBounds(
                        matBotones[i, j], new Rectangle(anchoImagen * 10 / 6 + i * (datosGlobales.width - diametro),
                                                        anchoImagen / 6 + i * (datosGlobales.height - ALTO_CABECERA_PUBLI - diametro),
                                                       anchoImagen, anchoImagen));
                    // The box starts at a sixth of a width from the top, and an anchor of 2 widths
                    // moves the pivot down to 13/6 widths, the circle centre, so rotating the box
                    // carries it round the centre symbol.
                    matBotones[i, j].AnchorY = 2;
                    // Integer arithmetic gives 51, 102, 154, 205, 257, 308 and 360 degrees for
                    // slots 1 to 7, so slot 7 stays in the upright top position.
                    matBotones[i, j].Rotation = j * 360 / 7;
                }
            }
            // Replay controls for the bottom player are centred at three quarters of the height;
            // they stay hidden and disabled until the end of the duel.
            imgRejugar1 = new Image { Source = "ya.png", IsVisible = false };
            AbsoluteLyoutTableroJuego.Children.Add(imgRejugar1);
            AbsoluteLayout.SetLayoutBounds(
                imgRejugar1, new Rectangle(anchoDisponible / 2 - anchoImagen * 2 / 3, altoDisponible * 3 / 4 - anchoImagen * 2 / 3,
                                                anchoImagen * 4 / 3, anchoImagen * 4 / 3));
            // The invisible button is larger than the image, 2 widths against 4/3, around the same
            // centre, so it gives a bigger tap area; ClassId tells BotonRejugar_Clicked which side
            // was pressed.
            butRejugar1 = new Button { BackgroundColor = Color.Transparent, BorderWidth = 0, IsVisible = false };
            butRejugar1.IsEnabled = false;
            butRejugar1.Clicked += BotonRejugar_Clicked;
            AbsoluteLyoutTableroJuego.Children.Add(butRejugar1);
            AbsoluteLayout.SetLayoutBounds(
                butRejugar1, new Rectangle(anchoDisponible / 2 - anchoImagen, altoDisponible * 3 / 4 - anchoImagen,
                                                anchoImagen * 2, anchoImagen * 2));
            butRejugar1.ClassId = "1";



            imgRejugar2 = new Image { Source = "ya.png", IsVisible = false };
            AbsoluteLyoutTableroJuego.Children.Add(imgRejugar2);
            AbsoluteLayout.SetLayoutBounds(
                imgRejugar2, new Rectangle(anchoDisponible / 2 - anchoImagen * 2 / 3, altoDisponible / 4 - anchoImagen * 2 / 3,
                                                anchoImagen * 4 / 3, anchoImagen * 4 / 3));

            butRejugar2 = new Button { BackgroundColor = Color.Transparent, BorderWidth = 0, IsVisible = false };
            butRejugar2.IsEnabled = false;
            butRejugar2.Clicked += BotonRejugar_Clicked;
            AbsoluteLyoutTableroJuego.Children.Add(butRejugar2);
            AbsoluteLayout.SetLayoutBounds(
                butRejugar2, new Rectangle(anchoDisponible / 2 - anchoImagen, altoDisponible / 4 - anchoImagen,
                                                anchoImagen * 2, anchoImagen * 2));
            imgRejugar2.Rotation = 180;
            butRejugar2.ClassId = "2";


            // Each exit image has a transparent button on exactly the same 50 by 50 rectangle, one
            // bottom-left for the bottom player and one top-right for the top player.
            imgSalir1 = new Image { Source = "atras.png", IsVisible = true  };
            AbsoluteLyoutTableroJuego.Children.Add(imgSalir1);
            AbsoluteLayout.SetLayoutBounds(
                imgSalir1, new Rectangle(5, altoDisponible - 70,
                                                50, 50));

            bSalir1 = new Button { BackgroundColor = Color.Transparent, BorderWidth = 0, IsVisible = true  };
            bSalir1.IsEnabled = true;
            bSalir1.Clicked += BotonSalir_Clicked;
            AbsoluteLyoutTableroJuego.Children.Add(bSalir1);
            AbsoluteLayout.SetLayoutBounds(
                bSalir1, new Rectangle(5, altoDisponible - 70,
                                                50, 50));


            imgSalir2 = new Image { Source = "atras.png", IsVisible = true  };
            AbsoluteLyoutTableroJuego.Children.Add(imgSalir2);
            AbsoluteLayout.SetLayoutBounds(
                imgSalir2, new Rectangle(anchoDisponible - 55, 20,
                                                50, 50));

            bSalir2 = new Button { BackgroundColor = Color.Transparent, BorderWidth = 0, IsVisible = true  };
            bSalir2.IsEnabled = true;
            bSalir2.Clicked += BotonSalir_Clicked;
            AbsoluteLyoutTableroJuego.Children.Add(bSalir2);
            AbsoluteLayout.SetLayoutBounds(
                bSalir2, new Rectangle(anchoDisponible - 55, 20,
                                                50, 50));
            // Only the image is turned for the top player, because the transparent button over it
            // has no visible content.
            imgSalir2.Rotation = 180;

        }

        /// <summary>
        /// Creates the 16 symbol images of both cards and adds them to the board, using the same
        /// layout as the buttons: the centre symbol at offset 10/6 of a width, the other seven
        /// rotated about the circle centre, and card 1 moved by the gap between the screen size and
        /// the diameter. It is called once, from the constructor.
        /// </summary>
        private void DibujarCartas()
        {
            for (int i = 0; i < 2; i++)
            {
                int ordenCarta = (i == 0) ? ordenCarta1 : ordenCarta2;
                {
                    // Each slot index is passed to the card, and the image that comes back is
                    // stored in matImagenes so that later redraws only change its Source.
                    Image im = datosGlobales.mazo.Cartas[ordenCarta].Imagen(0);
                    AbsoluteLyoutTableroJuego.Children.Add(im);
                    AbsoluteLayout.SetLayoutBounds(
                        im, new Rectangle(anchoImagen * 10 / 6 + i * (datosGlobales.width - diametro),
                                                       anchoImagen * 10 / 6 + i * (datosGlobales.height - ALTO_CABECERA_PUBLI - diametro),
                                                       anchoImagen, anchoImagen));
                    matImagenes[i, 0] = im;
                }
                for (int j = 1; j < 8; j++)
                {
                    Image im = datosGlobales.mazo.Cartas[ordenCarta].Imagen(j);
                    AbsoluteLyoutTableroJuego.Children.Add(im);
                    AbsoluteLayout.SetLayoutBounds(
                        im, new Rectangle(anchoImagen * 10 / 6 + i * (datosGlobales.width - diametro),
                                                       anchoImagen / 6 + i * (datosGlobales.height - ALTO_CABECERA_PUBLI - diametro),
                                                       anchoImagen, anchoImagen));
                    im.AnchorY = 2;
                    im.Rotation = j * 360 / 7;
                    matImagenes[i, j] = im;
                }
            }
        }

        /// <summary>
        /// Swaps the two deck indices; RedibujarCartas uses it so that one code path can handle a
        /// hit on either card.
        /// </summary>
        private void IntercambiarOrdenCartas()
        {
            int aux = ordenCarta1;
            ordenCarta1 = ordenCarta2;
            ordenCarta2 = aux;
        }

        /// <summary>
        /// Picks new deck indices and updates the existing images. posicion is the card that
        /// scored, or -1 for a new duel. Level 1: the scorer receives the opponent's card and the
        /// opponent gets a new one. Level 2: the scorer keeps its card and the opponent gets a new
        /// one. Otherwise both cards are replaced. A new card never matches either previous card
        /// index on its side, and the two cards never match each other.
        /// </summary>
        private void RedibujarCartas(int posicion = -1)
        {
            Random generador = new Random();
            if (posicion == 0)
                IntercambiarOrdenCartas();
            // Trace for posicion 1 with old cards A, B: the swap gives 1 = B and 2 = A, then card
            // 1 is redrawn as C, different from A and B, leaving C, A. For posicion 0, the earlier
            // swap undoes this one and the last swap gives B, C.
            if (datosGlobales.config.TipoJuego == 1 && posicion >= 0)         // juego nivel1
            {
                IntercambiarOrdenCartas();
                int auxiliar1 = ordenCarta1;
                do
                {
                    ordenCarta1 = generador.Next(0, 57);
                } while (ordenCarta1 == ordenCarta2 || auxiliar1 == ordenCarta1);
            }
            else if (datosGlobales.config.TipoJuego == 2 && posicion >= 0)    // juego nivel 2
            {
                // Trace for posicion 0 with A, B: the first swap gives B, A, card 1 becomes C, and
                // the swap back gives A, C, so only the opponent's card changes.
                int auxiliar1 = ordenCarta1;
                do
                {
                    ordenCarta1 = generador.Next(0, 57);
                } while (ordenCarta1 == ordenCarta2 || auxiliar1 == ordenCarta1);
            }
            else            // juego nivel 3 o nuevo duelo
            {
                // Card 2 must also differ from the old card 1, so that neither position shows a
                // card that was just on screen.
                int auxiliar1 = ordenCarta1;
                int auxiliar2 = ordenCarta2;
                do
                {
                    ordenCarta1 = generador.Next(0, 57);
                } while (ordenCarta1 == ordenCarta2 || auxiliar1 == ordenCarta1);
                do
                {
                    ordenCarta2 = generador.Next(0, 57);
                } while (ordenCarta1 == ordenCarta2 || auxiliar2 == ordenCarta2 || auxiliar1 == ordenCarta2);

            }
            if (posicion == 0)
                IntercambiarOrdenCartas();

            // Only the Source of the existing images is changed, so the layout, rotations and tap
            // buttons stay as they are.
            for (int i = 0; i < 2; i++)
            {
                int ordenCarta = (i == 0) ? ordenCarta1 : ordenCarta2;
                matImagenes[i, 0].Source = datosGlobales.mazo.Cartas[ordenCarta].Fuente(0);
                for (int j = 1; j < 8; j++)
                {
                    matImagenes[i, j].Source = datosGlobales.mazo.Cartas[ordenCarta].Fuente(j);
                }
            }
            marcador1.Text = punt1.ToString();
            marcador2.Text = punt2.ToString();

            return;
        }

        /// <summary>
        /// Handles a tap on any symbol. A symbol that is also on the other card scores a point for
        /// the tapping card; a wrong one gives the point to the opponent. After each tap it checks
        /// whether the duel has ended.
        /// </summary>
        async private void Boton_Clicked(object sender, EventArgs e)
        {
            // A tap is dropped, not queued, while another is being handled.
            if (pulsando) return;   // Bloqueo de simultáneos
            if (estado >= 2) // Si se ha cerrado el duelo
            {
                System.Console.WriteLine("estado >= 2");
                return;
            }
            pulsando = true;

            // Example: ClassId 13 gives card 1 and slot 5.
            int dato = Convert.ToInt32(((Button)sender).ClassId);
            int numCarta = dato / 8;
            int numBotonGirado = dato % 8;
            // The tapped symbol is read from the tapped card's Simbolos at the slot of the button.
            int numSimboloIgual = datosGlobales.mazo.Cartas[(numCarta == 0) ? ordenCarta1 : ordenCarta2].Simbolos[numBotonGirado];
            if (!datosGlobales.mazo.Cartas[(numCarta == 0) ? ordenCarta2 : ordenCarta1].Contiene(numSimboloIgual))
            {
                // Sonido de error
                if (DateTime.Now - MomentoAcertado > TimeSpan.FromMilliseconds(500))
                {
                    // The penalty and its sound only apply when more than 500 ms have passed since
                    // the last hit, so taps on the old symbols during the scale animation and
                    // redraw don't cost a point.
                    datosGlobales.playerTirarPiedras_Play();
                    if (numCarta == 0)
                        punt2++;
                    else
                        punt1++;
                }
            }
            else
            {
                datosGlobales.playerResuelto2a_Play();
                if (numCarta == 0)
                    punt1++;
                else
                    punt2++;
                // Stored before the animation starts, so the 500 ms window covers the 300 ms of
                // scaling.
                MomentoAcertado = DateTime.Now;

                // Hacemos el símbolo acertado más grande durante 150 milisegundos
                await matImagenes[numCarta, numBotonGirado].ScaleTo(1.6, 150);
                // The two awaits run one after the other, 150 ms up and 150 ms back; pulsando
                // stays true for that time.
                await matImagenes[numCarta, numBotonGirado].ScaleTo(1, 150);

                // Passes the card that scored, which sets how RedibujarCartas swaps or replaces
                // cards for the current level.
                RedibujarCartas(numCarta);
            }
            marcador1.Text = punt1.ToString();
            marcador2.Text = punt2.ToString();

            // Both scores are checked because a penalty can give the winning point to the
            // opponent.
            if (punt1 >= datosGlobales.config.NumParejasDuelo || punt2 >= datosGlobales.config.NumParejasDuelo)
            {
                datosGlobales.playerResuelto1a_Play();
                string ganador="";
                if (punt1 > punt2)
                {
                    ganador = datosGlobales.config.JugadorSeleccionado[1].Nombre;
                    datosGlobales.config.JugadorSeleccionado[1].DuelosGanados += 1;
                }
                else
                {
                    // If the scores are equal, this branch gives the win to player 0.
                    ganador = datosGlobales.config.JugadorSeleccionado[0].Nombre;
                    datosGlobales.config.JugadorSeleccionado[0].DuelosGanados += 1;
                }
                //Sumar a ambos jugadores un duelo jugado
                datosGlobales.config.JugadorSeleccionado[1].DuelosJugados += 1;
                datosGlobales.config.JugadorSeleccionado[0].DuelosJugados += 1;
                // Setting estado to 2 blocks all further symbol taps until BotonRejugar_Clicked
                // resets it.
                estado = 2;
                DatosConfigEtc.PosponerBoton(butRejugar1, imgRejugar1);
                DatosConfigEtc.PosponerBoton(butRejugar2, imgRejugar2);
                PopupNavigation.Instance.PushAsync(new PopUpPageResultado(ganador,Idiomas.Textos.Juego_Ganador.ToUpper()));
            }

            pulsando = false;
        }

        /// <summary>
        /// Closes the duel by popping the modal navigation stack; both exit buttons share this
        /// handler.
        /// </summary>
        private void BotonSalir_Clicked(System.Object sender, System.EventArgs e)
        {
            DatosConfigEtc.EvitarDobleClick(sender);
            Navigation.PopModalAsync();
            return;
        }

        /// <summary>
        /// Each player hides and disables their own replay control. A new duel only starts once
        /// neither replay button is still enabled, so whoever presses second triggers it.
        /// </summary>
        private void BotonRejugar_Clicked(System.Object sender, System.EventArgs e)
        {
            //Si el Boton es el 1, ocultamos imgRejugar1 y butRejugar1 y desactivamos el click
            if (Convert.ToInt32(((Button)sender).ClassId) == 1)
            {
                imgRejugar1.IsVisible = false;
                butRejugar1.IsVisible = false;
                butRejugar1.IsEnabled = false;
                // Waits for the other player, whose replay button is still enabled.
                if (butRejugar2.IsEnabled) return;
            }
            else
            {
                imgRejugar2.IsVisible = false;
                butRejugar2.IsVisible = false;
                butRejugar2.IsEnabled = false;
                if (butRejugar1.IsEnabled) return;
            }

            // Sólo si ya han transcurrido al menos 150 segundos desde la carga del anterior anuncio
            if (DateTime.Now - dtUltimaVis > TimeSpan.FromSeconds(Utils.Configuracion.MinSegundosCambiarAnuncios))
            {
                // Resets the timer before swapping the banner, so the next replay measures its
                // interval from this load.
                dtUltimaVis = DateTime.Now;

                // Primero eliminamos el anterior anuncio (como la vista es igual ya estará subida)
                GridMarcoPrincipal.Children.Remove(anuncio);

                anuncio = new MTAdView(); anuncio.AdsId = "ca-app-pub-0000000000000000/0000000000";
                anuncio.AdSize = BannerSize.SmartBanner;          // tamaño Smart es de 50 con teléfono en modo Retrato
                anuncio.BackgroundColor = Color.Yellow;         // To show the boundaries of where the ad will occupy once shown.
                GridMarcoPrincipal.Children.Add(anuncio, 0, 2);
            }

            // Scores are cleared before RedibujarCartas, which also writes them to the
            // scoreboards.
            estado = 0;
            punt1 = 0;
            punt2 = 0;
            // No position is passed, so both cards are replaced; estado then returns to 1 so that
            // symbol taps are handled again.
            RedibujarCartas();

            estado = 1;
        }
    }
}
// **************************************** FIN FILE

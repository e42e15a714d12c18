// Stand-in for the Android renderer: shows the app's current page as text and acts on it as a
// person would (taps, typing, pickers, switches, dates, tabs, context actions, back).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Aplicativo;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Host
{
    public class Tela
    {
        static Tela atual;

        readonly StringBuilder saida = new StringBuilder();
        readonly Dictionary<string, object> alvos = new Dictionary<string, object>();
        List<Page> mostradas = new List<Page>();

        /// <summary>
        /// A row of a list: its group, its place in the group and its cell.
        /// </summary>
        class Linha
        {
            public ListView Lista;
            public int Grupo;
            public int Indice;
            public Cell Celula;
        }

        public Tela()
        {
            // The culture is fixed to pt-BR for every thread, whereas on Android it follows the
            // device's language.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("pt-BR");
            if (atual != null)
                MessagingCenter.Unsubscribe<Page, AlertArguments>(atual, Page.AlertSignalName);
            atual = this;
            Contexto.Principal.Erro = e => saida.AppendLine("!! " + e.GetType().Name + ": " + e.Message);
            Rodar(() =>
            {
                Device.PlatformServices = new ServicosPlataforma();
                Device.Info = new InfoDispositivo();
                Device.SetIdiom(TargetIdiom.Phone);
                Ticker.SetDefault(null);
                DependencyService.Register<ISystemResourcesProvider, RecursosSistema>();
                MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (pagina, alerta) =>
                {
                    // Answered with its first button.
                    saida.AppendLine("! " + alerta.Title + ": " + alerta.Message);
                    // Every alert is answered at once: true when it has an accept button and false
                    // otherwise. On Android, the dialog stays open until a person taps a button,
                    // so an alert with only a cancel button such as "OK" gets false here without
                    // anyone choosing.
                    alerta.SetResult(alerta.Accept != null);
                });
                new App();
            });
        }

        /// <summary>
        /// What the screen shows now, with the alerts raised since the last command.
        /// </summary>
        public string Mostrar()
        {
            var texto = saida + Desenhar();
            saida.Clear();
            return texto;
        }

        /// <summary>
        /// Carries out one command line and returns the screen that follows.
        /// </summary>
        public string Executar(string linha)
        {
            saida.AppendLine("> " + linha);
            Rodar(() => Aplicar(linha.Trim()));
            return Mostrar();
        }

        void Rodar(Action acao)
        {
            var anterior = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(Contexto.Principal);
            Contexto.Principal.Thread = Thread.CurrentThread.ManagedThreadId;
            CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = CultureInfo.DefaultThreadCurrentCulture;
            try
            {
                Contexto.Principal.Post(_ => acao(), null);
                do
                {
                    if (!Contexto.Principal.Esperar(TimeSpan.FromSeconds(30)))
                        saida.AppendLine("!! o aplicativo não respondeu em 30 s");
                } while (AtualizarPaginas());
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(anterior);
            }
        }

        /// <summary>
        /// The pages shown, from the application's main page to the innermost current page.
        /// </summary>
        static List<Page> Cadeia()
        {
            var cadeia = new List<Page>();
            var pagina = Application.Current.MainPage;
            while (pagina != null)
            {
                cadeia.Add(pagina);
                pagina = pagina is FlyoutPage flyout ? flyout.Detail
                    : pagina is NavigationPage navegacao ? navegacao.CurrentPage
                    : pagina is TabbedPage abas ? abas.CurrentPage : null;
            }
            return cadeia;
        }

        /// <summary>
        /// As a renderer does: pages that left the screen disappear, the new ones appear. True when
        /// anything changed, so that their work is waited for too.
        /// </summary>
        bool AtualizarPaginas()
        {
            var cadeia = Cadeia();
            var saiu = mostradas.Where(p => !cadeia.Contains(p)).Reverse().ToList();
            var entrou = cadeia.Where(p => !mostradas.Contains(p)).ToList();
            mostradas = cadeia;
            foreach (var pagina in saiu)
                pagina.SendDisappearing();
            foreach (var pagina in entrou)
            {
                pagina.IsPlatformEnabled = true;
                pagina.SendAppearing();
            }
            return saiu.Count + entrou.Count > 0;
        }

        void Aplicar(string linha)
        {
            var partes = linha.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (partes.Length == 0)
                return;
            object alvo = null;
            if (partes.Length > 1 && partes[0] != "menu" && partes[0] != "tab")
                alvo = Alvo(partes[1]);
            var valor = partes.Length > 2 ? partes[2] : "";
            switch (partes[0])
            {
                case "menu":
                    var flyout = (FlyoutPage)Application.Current.MainPage;
                    var menu = ((MainPageMaster)flyout.Flyout).ListView;
                    var itens = menu.ItemsSource.Cast<MainPageMenuItem>().ToList();
                    var indice = itens.FindIndex(i => i.Id == int.Parse(partes[1]));
                    menu.NotifyRowTapped(indice, ((ITemplatedItemsView<Cell>)menu).TemplatedItems[indice]);
                    break;
                case "tap":
                    Tocar(alvo);
                    break;
                case "type":
                    ((InputView)alvo).Text = valor;
                    break;
                case "pick":
                    ((Picker)alvo).SelectedIndex = int.Parse(valor);
                    break;
                case "toggle":
                    ((Switch)alvo).IsToggled = !((Switch)alvo).IsToggled;
                    break;
                case "date":
                    ((DatePicker)alvo).Date = DateTime.ParseExact(valor, "dd/MM/yyyy", CultureInfo.InvariantCulture);
                    break;
                case "tab":
                    var abas = Cadeia().OfType<TabbedPage>().Last();
                    abas.CurrentPage = abas.Children[int.Parse(partes[1])];
                    break;
                case "action":
                    ((IMenuItemController)((Linha)alvo).Celula.ContextActions[int.Parse(valor)]).Activate();
                    break;
                case "back":
                    var pilha = Cadeia().OfType<NavigationPage>().LastOrDefault();
                    if (pilha != null && pilha.Navigation.NavigationStack.Count > 1)
                        pilha.PopAsync();
                    break;
                default:
                    throw new ArgumentException("comando desconhecido: " + partes[0]);
            }
        }

        object Alvo(string nome)
        {
            if (alvos.TryGetValue(nome, out var alvo))
                return alvo;
            throw new ArgumentException("nada na tela se chama " + nome);
        }

        static void Tocar(object alvo)
        {
            switch (alvo)
            {
                case Button botao:
                    botao.SendClicked();
                    break;
                case MenuItem item:
                    ((IMenuItemController)item).Activate();
                    break;
                case Linha linha:
                    if (linha.Lista.IsGroupingEnabled)
                        linha.Lista.NotifyRowTapped(linha.Grupo, linha.Indice, linha.Celula);
                    else
                        linha.Lista.NotifyRowTapped(linha.Indice, linha.Celula);
                    break;
                case View vista:
                    foreach (var toque in vista.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                        toque.SendTapped(vista);
                    break;
            }
        }

        string Desenhar()
        {
            alvos.Clear();
            var texto = new StringBuilder();
            var cadeia = Cadeia();
            var nomes = new Dictionary<object, string>();
            foreach (var pagina in cadeia)
                foreach (var campo in pagina.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
                    if (typeof(Element).IsAssignableFrom(campo.FieldType) && campo.GetValue(pagina) is Element elemento)
                        nomes[elemento] = campo.Name;

            var numero = 0;
            string Numerar(object alvo)
            {
                var chave = (++numero).ToString();
                alvos[chave] = alvo;
                if (nomes.TryGetValue(alvo, out var nome))
                {
                    alvos[nome] = alvo;
                    return chave + " " + nome;
                }
                return chave;
            }

            if (cadeia[0] is FlyoutPage flyout && flyout.Flyout is MainPageMaster master)
                texto.AppendLine("menu: " + string.Join(" | ", master.ListView.ItemsSource.Cast<MainPageMenuItem>().Select(i => i.Id + " " + i.Title)));

            var atual = cadeia.Last();
            texto.AppendLine("=== " + (cadeia.OfType<TabbedPage>().LastOrDefault() ?? atual).Title + " (" + (cadeia.OfType<TabbedPage>().LastOrDefault() ?? atual).GetType().Name + ") ===");
            foreach (var abas in cadeia.OfType<TabbedPage>())
                texto.AppendLine("tabs: " + string.Join(" | ", abas.Children.Select((p, i) => i + " " + p.Title + (p == abas.CurrentPage ? "*" : ""))));
            foreach (var item in cadeia.Where(p => !(p is NavigationPage || p is FlyoutPage)).SelectMany(p => p.ToolbarItems))
                texto.AppendLine("[" + Numerar(item) + "] toolbar: " + item.Text);

            void Percorrer(Element elemento, string recuo, List<string> linha)
            {
                if (elemento is VisualElement visual)
                {
                    visual.IsPlatformEnabled = true;
                    if (!visual.IsVisible)
                        return;
                }
                var toque = elemento is View vista && vista.GestureRecognizers.OfType<TapGestureRecognizer>().Any() ? " (tap)" : "";
                switch (elemento)
                {
                    case Label rotulo when linha != null && toque == "":
                        linha.Add(rotulo.Text);
                        return;
                    case Label rotulo:
                        texto.AppendLine(recuo + "[" + Numerar(rotulo) + "] label: " + rotulo.Text + toque);
                        return;
                    case InputView entrada:
                        texto.AppendLine(recuo + "[" + Numerar(entrada) + "] " + entrada.GetType().Name + ": \"" + entrada.Text + "\"" + (entrada.IsEnabled ? "" : " (bloqueado)"));
                        return;
                    case Button botao:
                        texto.AppendLine(recuo + "[" + Numerar(botao) + "] button: " + botao.Text);
                        return;
                    case Switch chave:
                        texto.AppendLine(recuo + "[" + Numerar(chave) + "] switch: " + (chave.IsToggled ? "ligado" : "desligado"));
                        return;
                    case Picker lista:
                        texto.AppendLine(recuo + "[" + Numerar(lista) + "] picker: " + string.Join(" | ", lista.Items.Select((t, i) => i + " " + t))
                            + " = " + (lista.SelectedIndex >= 0 && lista.SelectedIndex < lista.Items.Count ? lista.Items[lista.SelectedIndex] : "-") + (lista.IsEnabled ? "" : " (bloqueado)"));
                        return;
                    case DatePicker data:
                        texto.AppendLine(recuo + "[" + Numerar(data) + "] date: " + data.Date.ToString("dd/MM/yyyy") + (data.IsEnabled ? "" : " (bloqueado)"));
                        return;
                    case Image imagem when toque != "":
                        texto.AppendLine(recuo + "[" + Numerar(imagem) + "] image: " + imagem.Source + toque);
                        return;
                    case WebView web:
                        // Only the URL is shown and no page is loaded, unlike an Android WebView.
                        texto.AppendLine(recuo + "[" + Numerar(web) + "] web: " + (web.Source as UrlWebViewSource)?.Url);
                        return;
                    case ListView lista:
                        var n = Numerar(lista);
                        texto.AppendLine(recuo + "[" + n + "] list");
                        n = n.Split(' ')[0];
                        if (lista.HeaderElement != null)
                            Percorrer(lista.HeaderElement, recuo + "  ", null);
                        var itens = ((ITemplatedItemsView<Cell>)lista).TemplatedItems;
                        var r = 0;
                        for (var g = 0; g < (lista.IsGroupingEnabled ? itens.Count : 1); g++)
                        {
                            var grupo = lista.IsGroupingEnabled ? itens.GetGroup(g) : itens;
                            if (lista.IsGroupingEnabled)
                                texto.AppendLine(recuo + "  -- " + ((grupo.HeaderContent as TextCell)?.Text ?? ""));
                            for (var i = 0; i < grupo.Count; i++)
                            {
                                var celula = grupo[i];
                                var chave = n + "." + (++r);
                                alvos[chave] = new Linha { Lista = lista, Grupo = g, Indice = i, Celula = celula };
                                var textos = new List<string>();
                                var posicao = texto.Length;
                                if (celula is TextCell celulaTexto)
                                    textos.AddRange(new[] { celulaTexto.Text, celulaTexto.Detail }.Where(t => !string.IsNullOrEmpty(t)));
                                else if (celula is ViewCell celulaVista)
                                    Percorrer(celulaVista.View, recuo + "    ", textos);
                                texto.Insert(posicao, recuo + "  [" + chave + "] " + string.Join(" | ", textos)
                                    + (celula.ContextActions.Count > 0 ? "  {" + string.Join(", ", celula.ContextActions.Select((a, k) => k + " " + a.Text)) + "}" : "") + Environment.NewLine);
                            }
                        }
                        if (lista.FooterElement != null)
                            Percorrer(lista.FooterElement, recuo + "  ", null);
                        return;
                }
                foreach (var filho in ((IElementController)elemento).LogicalChildren)
                    Percorrer(filho, recuo, linha);
            }

            if (atual is ContentPage conteudo && conteudo.Content != null)
                Percorrer(conteudo.Content, "", null);
            return texto.ToString();
        }
    }
}

// Stand-in for the FairyGUI runtime: builds the game's UI packages from plain XML
// (src/Resources/UI) into an object tree that the console player shows and clicks. Nothing is
// rendered. Not FairyGUI's source.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;

namespace FairyGUI.Utils
{
    public class XML
    {
        public readonly XElement element;

        public XML(XElement element)
        {
            this.element = element;
        }
    }
}

namespace FairyGUI
{
    public delegate void EventCallback1(EventContext context);

    public delegate void ListItemRenderer(int index, GObject item);

    public class EventContext
    {
        public object sender { get; internal set; }
        public object data { get; internal set; }
    }

    public class EventListener
    {
        readonly List<EventCallback1> callbacks = new List<EventCallback1>();

        public void Add(EventCallback1 callback)
        {
            callbacks.Add(callback);
        }

        internal void Call(object sender, object data = null)
        {
            var context = new EventContext { sender = sender, data = data };
            foreach (var callback in callbacks.ToList())
                callback(context);
        }
    }

    public static class UIConfig
    {
        public static AudioClip buttonSound;
    }

    public static class UIContentScaler
    {
        public enum ScreenMatchMode
        {
            MatchWidthOrHeight
        }

        public static float scaleFactor = 1;
    }

    public static class UIObjectFactory
    {
        internal static readonly Dictionary<string, Type> extensions = new Dictionary<string, Type>();

        public static void SetPackageItemExtension(string url, Type type)
        {
            extensions[url] = type;
        }
    }

    public class UIPackage
    {
        static readonly List<UIPackage> packages = new List<UIPackage>();
        string path;
        internal string id;
        internal string name;
        XElement root;

        /// <summary>Reads Resources/{path}.xml beside the program; a package added again is returned.</summary>
        public static UIPackage AddPackage(string descFilePath)
        {
            var package = packages.FirstOrDefault(p => p.path == descFilePath);
            if (package != null)
                return package;
            var root = XElement.Load(Path.Combine(AppContext.BaseDirectory, "Resources", descFilePath + ".xml"));
            packages.Add(package = new UIPackage
                { path = descFilePath, id = (string)root.Attribute("id"), name = (string)root.Attribute("name"), root = root });
            return package;
        }

        /// <summary>Makes the item's bound class (else GComponent, or GButton for a button item) and builds it.</summary>
        public static GObject CreateObject(string pkgName, string resName)
        {
            var package = packages.First(p => p.name == pkgName);
            var item = package.root.Elements("component").FirstOrDefault(e => (string)e.Attribute("name") == resName);
            if (item == null)
                return null;
            Type type;
            if (!UIObjectFactory.extensions.TryGetValue("ui://" + package.id + (string)item.Attribute("id"), out type))
                type = (string)item.Attribute("extension") == "button" ? typeof(GButton) : typeof(GComponent);
            var obj = (GComponent)Activator.CreateInstance(type);
            obj.package = package;
            obj.xml = item;
            obj.name = resName;
            obj.ConstructFromResource();
            return obj;
        }
    }

    public class Controller
    {
        public string name;
        internal int pages;
        int index;

        public int selectedIndex
        {
            get { return index; }
            set
            {
                if (value < 0 || value >= pages)
                    throw new IndexOutOfRangeException(name + " has no page " + value);
                index = value;
            }
        }

        public void SetSelectedIndex(int value)
        {
            selectedIndex = value;
        }
    }

    public class Transition
    {
        public string name;

        /// <summary>
        /// Only prints here, where FairyGUI would animate the transition.
        /// </summary>
        public void Play(int times = 1)
        {
            Console.WriteLine("transition " + name + " plays " + times + " times");
        }
    }

    public class GObject
    {
        public string name;
        public bool visible = true;
        public bool enabled = true;
        public float height;
        public virtual string text { get; set; } = string.Empty;
        public GComponent parent { get; internal set; }
        public readonly EventListener onClick = new EventListener();
        public readonly EventListener onAddedToStage = new EventListener();
        /// <summary>The page of the parent's controller on which this shows (display gear); -1: all.</summary>
        internal int page = -1;

        bool GearShows { get { return page < 0 || parent.Controllers[0].selectedIndex == page; } }

        /// <summary>Shown while it and its parents are visible.</summary>
        public bool OnScreen { get { return visible && GearShows && (parent == null || parent.OnScreen); } }

        bool Touchable { get { return visible && enabled && GearShows && (parent == null || parent.Touchable); } }

        /// <summary>A touch: reaches the object only while it and its parents are visible and enabled.</summary>
        public bool Click()
        {
            if (!Touchable)
                return false;
            if (this is GButton && UIConfig.buttonSound != null)
                GRoot.inst.audio.PlayOneShot(UIConfig.buttonSound);
            onClick.Call(this);
            (parent as GList)?.onClickItem.Call(parent, this);
            return true;
        }

        public virtual void Dispose()
        {
            parent?.RemoveChild(this);
        }
    }

    public class GImage : GObject
    {
    }

    public class GTextField : GObject
    {
    }

    public class GLoader : GObject
    {
    }

    public class GComponent : GObject
    {
        readonly List<GObject> children = new List<GObject>();
        readonly List<Transition> transitions = new List<Transition>();
        public readonly List<Controller> Controllers = new List<Controller>();
        internal UIPackage package;
        internal XElement xml;

        public int numChildren { get { return children.Count; } }

        public GObject GetChild(string name)
        {
            return children.FirstOrDefault(c => c.name == name);
        }

        public GObject GetChildAt(int index)
        {
            return children[index];
        }

        public int GetChildIndex(GObject child)
        {
            return children.IndexOf(child);
        }

        public Controller GetController(string name)
        {
            return Controllers.FirstOrDefault(c => c.name == name);
        }

        public Transition GetTransition(string name)
        {
            return transitions.FirstOrDefault(t => t.name == name);
        }

        public GObject AddChild(GObject child)
        {
            children.Add(child);
            child.parent = this;
            if (this == GRoot.inst)
                child.onAddedToStage.Call(child);
            return child;
        }

        internal void RemoveChild(GObject child)
        {
            children.Remove(child);
            child.parent = null;
        }

        public void RemoveChildren()
        {
            foreach (var child in children.ToList())
                RemoveChild(child);
        }

        /// <summary>Builds the children, controllers and transitions from the item's XML, then calls ConstructFromXML.</summary>
        public virtual void ConstructFromResource()
        {
            foreach (var e in xml.Elements())
            {
                var childName = (string)e.Attribute("name");
                switch (e.Name.LocalName)
                {
                    case "controller":
                        Controllers.Add(new Controller { name = childName, pages = (int)e.Attribute("pages") });
                        continue;
                    case "transition":
                        transitions.Add(new Transition { name = childName });
                        continue;
                }
                GObject child;
                switch (e.Name.LocalName)
                {
                    case "image": child = new GImage(); break;
                    case "text": child = new GTextField(); break;
                    case "button": child = new GButton(); break;
                    case "loader": child = new GLoader(); break;
                    case "list": child = new GList { package = package, item = (string)e.Attribute("item") }; break;
                    default: child = UIPackage.CreateObject(package.name, (string)e.Attribute("src")); break;
                }
                child.name = childName;
                child.text = (string)e.Attribute("text") ?? child.text;
                child.enabled = (string)e.Attribute("enabled") != "false";
                child.page = (int?)e.Attribute("page") ?? -1;
                AddChild(child);
            }
            ConstructFromXML(new Utils.XML(xml));
        }

        public virtual void ConstructFromXML(Utils.XML xml)
        {
        }

        protected virtual void OnUpdate()
        {
        }

        internal void Update()
        {
            OnUpdate();
            foreach (var child in children.OfType<GComponent>().ToList())
                child.Update();
        }

        public override void Dispose()
        {
            foreach (var child in children.ToList())
                child.Dispose();
            base.Dispose();
        }
    }

    public class GButton : GComponent
    {
    }

    public class GList : GComponent
    {
        /// <summary>The package item that each list item is made from; a plain GButton when none.</summary>
        internal string item;
        public ListItemRenderer itemRenderer;
        public readonly EventListener onClickItem = new EventListener();

        public int numItems
        {
            get { return numChildren; }
            set
            {
                while (numChildren < value)
                    AddChild(item == null ? new GButton() : UIPackage.CreateObject(package.name, item));
                while (numChildren > value)
                    GetChildAt(numChildren - 1).Dispose();
                for (int i = 0; i < value; i++)
                    itemRenderer?.Invoke(i, GetChildAt(i));
            }
        }

        /// <summary>
        /// Empty in this stub: nothing scrolls, where FairyGUI scrolls the list until the item is
        /// in view.
        /// </summary>
        public void ScrollToView(int index)
        {
        }

        /// <summary>
        /// Empty in this stub: the list keeps its height, where FairyGUI resizes the list to show
        /// that many items.
        /// </summary>
        public void ResizeToFit(int itemCount)
        {
        }
    }

    public class GRoot : GComponent
    {
        public static readonly GRoot inst = new GRoot();
        internal readonly AudioSource audio = new AudioSource();

        /// <summary>Sets the scale factor to the smaller of Screen.width / w and Screen.height / h.</summary>
        public void SetContentScaleFactor(int designResolutionX, int designResolutionY,
            UIContentScaler.ScreenMatchMode screenMatchMode)
        {
            UIContentScaler.scaleFactor = Math.Min((float)Screen.width / designResolutionX,
                (float)Screen.height / designResolutionY);
        }
    }
}

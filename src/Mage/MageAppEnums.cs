using System;

/// <summary>
/// Product kinds of the app: the free lite version, the freemium one with in-app purchases and the
/// paid full version.
/// </summary>
public enum MageAppType {
    free,
    freemium,
    paid
}

/// <summary>
/// UI languages; none marks an unset value and uni a resource shared by every language.
/// </summary>
public enum MageAppUILang {
    none,
    en,
    ru,
    de,
    fr,
    es,
    it,
    pt,
    nl,
    sv,
    fi,
    da,
    no,
    pl,
    tr,
    ja,
    ko,
    zh,
    uni
}

/// <summary>
/// Flags of the UI views that are open; AppState keeps their union.
/// </summary>
[Flags]
public enum MageAppUIViewMode {
    None = 0,
    DummyView = 1,
    InAppView = 2,
    BuyFullVersionView = 4,
    CrossPromotionView = 8,
    ParentalGateView = 16
}

/// <summary>
/// Runtime platforms; the name is part of the settings asset names.
/// </summary>
public enum MageAppPlatform {
    none,
    android
}

/// <summary>
/// App stores; std is the platform's own store.
/// </summary>
public enum MageAppStore {
    std
}

public enum MageAppBrand {
    MAGE
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Game texts in English and Russian. Each key holds one string per language, in the order of
/// languages.
/// </summary>
public static class Localization
{
    public static string langCode = "en";

    static readonly string[] languages = { "en", "ru" };

    static readonly Dictionary<string, string[]> strings = new Dictionary<string, string[]>
    {
        // Loading steps, in the order FlyGUI.Start runs them; 6 is the storage permission prompt.
        { "loading_0", new[] { "Starting...", "Запуск..." } },
        { "loading_1", new[] { "Checking the game folder and settings...", "Проверка папки игры и настроек..." } },
        { "loading_2", new[] { "Loading game data...", "Загрузка данных игры..." } },
        { "loading_3", new[] { "Loading pilots...", "Загрузка пилотов..." } },
        { "loading_4", new[] { "Loading missions...", "Загрузка заданий..." } },
        { "loading_5", new[] { "Almost ready...", "Почти готово..." } },
        { "loading_6", new[] { "The game needs permission to write to the device storage to save your progress.", "Игре нужно разрешение на запись в память устройства, чтобы сохранять прогресс." } },

        // One per Quest.TypeQuest, in enum order.
        { "quest_0", new[] { "Shoot down planes in one battle", "Сбейте самолёты за один бой" } },
        { "quest_1", new[] { "Shoot down planes in all battles", "Сбейте самолёты за все бои" } },
        { "quest_2", new[] { "Shoot down aces", "Сбейте асов" } },
        { "quest_3", new[] { "Shoot down bombers", "Сбейте бомбардировщики" } },
        { "quest_4", new[] { "Down planes by shooting off a wing", "Сбейте самолёты, отстрелив крыло" } },
        { "quest_5", new[] { "Down planes by hitting the engine", "Сбейте самолёты, поразив двигатель" } },
        { "quest_6", new[] { "Deal damage in one battle", "Нанесите урон за один бой" } },
        { "quest_7", new[] { "Deal damage in all battles", "Нанесите урон за все бои" } },
        { "quest_8", new[] { "Play battles", "Сыграйте бои" } },

        // Pilot stats, in the order of PlayerData.myStats.
        { "skill_0", new[] { "Damage", "Урон" } },
        { "skill_1", new[] { "Armor", "Броня" } },
        { "skill_2", new[] { "Health", "Здоровье" } },
        { "skill_3", new[] { "Accuracy", "Точность" } },
        { "skill_4", new[] { "Reload speed", "Скорость перезарядки" } },
        { "skill_5", new[] { "View distance", "Дальность обзора" } },
        { "skill_6", new[] { "Critical chance", "Шанс критического удара" } },

        // Menu texts (Localization_Data).
        { "play", new[] { "Play", "Играть" } },
        { "player", new[] { "Pilot", "Пилот" } },
        { "warehouse", new[] { "Warehouse", "Склад" } },
        { "taptohide", new[] { "Tap to hide", "Нажмите, чтобы скрыть" } },
        { "aircraft", new[] { "Aircraft", "Самолёт" } },
        { "shop", new[] { "Shop", "Магазин" } },
        { "allitems", new[] { "All items", "Все предметы" } },
        { "maps", new[] { "Maps", "Карты" } },
        { "settings", new[] { "Settings", "Настройки" } },
        { "graphic", new[] { "Graphics", "Графика" } },
        { "volume", new[] { "Volume", "Громкость" } },
        { "gameover", new[] { "Game over", "Игра окончена" } },
        { "create", new[] { "Create", "Создать" } },
        { "random", new[] { "Random", "Случайно" } },
        { "writename", new[] { "Enter a name", "Введите имя" } },
        { "rateapp", new[] { "Do you like the game? Rate it!", "Нравится игра? Оцените её!" } },
        { "never", new[] { "Never", "Никогда" } },
        { "later", new[] { "Later", "Позже" } },
        { "rate", new[] { "Rate", "Оценить" } },
        { "dailyreward", new[] { "Daily reward", "Ежедневная награда" } },
        { "missions", new[] { "Missions", "Задания" } },
        { "pause", new[] { "Pause", "Пауза" } },
        { "buy", new[] { "Buy", "Купить" } },
        { "get", new[] { "Get", "Получить" } },
        { "share", new[] { "Share", "Поделиться" } },
        { "sbox", new[] { "Small box", "Малый ящик" } },
        { "mbox", new[] { "Medium box", "Средний ящик" } },
        { "bbox", new[] { "Big box", "Большой ящик" } },

        { "level", new[] { "Level", "Уровень" } },
        { "freepoints", new[] { "Free points", "Свободные очки" } },
        { "required", new[] { "Required", "Требуется" } },
        { "locked", new[] { "Locked", "Закрыто" } },
        { "open", new[] { "Open", "Открыть" } },
        { "duplicate", new[] { "Duplicate", "Дубликат" } },
        // Written straight after a number in the store ("400 gold"), hence the leading space.
        { "gold", new[] { " gold", " золота" } },
        { "money", new[] { " coins", " монет" } },
        { "inprogress", new[] { "In progress", "Выполняется" } },
        { "finish", new[] { "Finish", "Завершить" } },
        { "watchandopen", new[] { "Watch a video to open a new mission", "Посмотрите видео, чтобы открыть новое задание" } },

        // Map names (Map_Base.mapInfo).
        { "map_0", new[] { "Clear sky", "Ясное небо" } },
        { "map_1", new[] { "Sunset", "Закат" } },
        { "map_2", new[] { "Night", "Ночь" } },
    };

    public static void setLanguageCode(string code)
    {
        langCode = code;
    }

    public static string converSystemLangToCode(SystemLanguage lang)
    {
        return lang == SystemLanguage.Russian ? "ru" : "en";
    }

    /// <summary>
    /// An unknown key, or a language not in the table, gives the key back.
    /// </summary>
    public static string getLocalizedString(string key)
    {
        int lang = System.Array.IndexOf(languages, langCode);
        string[] texts;
        if (lang < 0 || !strings.TryGetValue(key, out texts))
        {
            return key;
        }
        return texts[lang];
    }
}
